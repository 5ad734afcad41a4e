/*
 * Describes one reflected .NET event on a model object and lets callers receive that event's
 * arguments. SubscribeEventRaised builds a Subscription that creates a delegate of the event's own
 * handler type bound to a shared callback and attaches it through reflection. The callback
 * forwards only the argument object and drops the sender, and disposing the subscription removes
 * that same delegate again.
 */
using System;
using System.Reflection;
using NormeTra.UaBase;

namespace NormeTra.UaServer
{
    internal class EventModelDescriptor : IEventModelDescriptor
    {
        private readonly object m_instance;
        private readonly EventInfo m_event;
        public AbsoluteName[] Path { get; }
        public bool IsNotifier => false;

        public EventModelDescriptor(object model, EventInfo eventInfo, AbsoluteName[] name)
        {
            m_instance = model;
            m_event = eventInfo;
            Path = name;
        }

        public IDisposable SubscribeEventRaised(Action<object> onNext)
        {
            return new Subscription(onNext, m_event, m_instance);
        }

        private sealed class Subscription : IDisposable
        {
            internal Subscription(Action<object> action, EventInfo eventInfo, object parent)
            {
                m_action = action;
                m_event = eventInfo;
                m_parent = parent;

                // The event's handler type decides the delegate type, so every handler type whose
                // two arguments can be passed as objects binds to the same callback; for other
                // types CreateDelegate throws.
                var method = typeof(Subscription).GetMethod(nameof(OnEventRaised));
                m_delegate = Delegate.CreateDelegate(eventInfo.EventHandlerType, this, method);
                
                m_event.AddEventHandler(m_parent, m_delegate);
            }

            public void Dispose()
            {
                // The stored delegate is reused here because removal needs the exact delegate
                // instance that was added.
                m_event.RemoveEventHandler(m_parent, m_delegate);
            }

            public void OnEventRaised(object sender, object e)
            {
                m_action(e);
            }

            private readonly Action<object> m_action;
            private readonly Delegate m_delegate;
            private readonly EventInfo m_event;
            private readonly object m_parent;
        }
    }
}
