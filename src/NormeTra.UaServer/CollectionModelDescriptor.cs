/*
 * Describes an object that raises collection-change notifications. It extends the general object
 * description with enumeration of its items and a way to listen for their changes. Items falls
 * back to an empty sequence when the instance cannot be enumerated, and GetModelDescriptor
 * describes a single item through the attribute-driven factory. SubscribeCollectionChanged
 * attaches a handler to the collection's CollectionChanged event, and it stays attached until the
 * returned object is disposed.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using System.Linq;
using NormeTra.UaBase;

namespace NormeTra.UaServer
{
    internal class CollectionModelDescriptor : ObjectModelDescriptor, ICollectionModelDescriptor
    {
        private readonly INotifyCollectionChanged m_instance;

        public IEnumerable Items
        {
            get
            {
                // The instance only has to raise change notifications; if it is not also
                // IEnumerable, callers get an empty sequence instead of null.
                return m_instance as IEnumerable ?? Enumerable.Empty<object>();
            }
        }

        public CollectionModelDescriptor(INotifyCollectionChanged incc, ExpandedNodeId typeDefinitionId, AbsoluteName[] path, bool isNotifier, bool autoNodeVersion, bool createNodeVersion)
            : base(incc, typeDefinitionId, path, isNotifier, autoNodeVersion, createNodeVersion)
        {
            m_instance = incc;
        }

        public IObjectModelDescriptor GetModelDescriptor(object model)
        {
            // The factory throws for a null item or for an item whose type lacks the
            // type-definition attribute, so those exceptions reach the caller here.
            return ModelDescriptor.GetModelDescription(model) as IObjectModelDescriptor;
        }

        public IDisposable SubscribeCollectionChanged(Action<NotifyCollectionChangedEventArgs> onNext)
        {
            var incc = m_instance;

            // m_instance is null only when the constructor received null, and then no subscription
            // can be made.
            if (incc != null)
            {
                return new Subscription(onNext, incc);
            }
            else
            {
                throw new InvalidOperationException("Model does not implement INotifyCollectionChanged");
            }
        }

        private sealed class Subscription : IDisposable
        {
            internal Subscription(Action<NotifyCollectionChangedEventArgs> action, INotifyCollectionChanged parent)
            {
                m_action = action;
                m_parent = parent;
                // The handler goes live in the constructor, and Dispose detaches the same method,
                // so each Subscription has to be disposed to stop callbacks and release the
                // collection's reference to it.
                m_parent.CollectionChanged += OnCollectionChanged;
            }

            public void Dispose()
            {
                m_parent.CollectionChanged -= OnCollectionChanged;
            }

            private void OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
            {
                m_action(e);
            }

            private readonly Action<NotifyCollectionChangedEventArgs> m_action;
            private readonly INotifyCollectionChanged m_parent;
        }
    }
}
