/*
 * Describes a property that carries references on a model object: the reference type, its
 * direction flags, and the owning object's type definition and versioning flag. Targets reads the
 * property's current value every time it is accessed. SubscribeTargetsChanged watches the owner's
 * property-change notifications and passes newly read targets whenever this property's name is
 * reported. Owners without such notifications get a subscription that does nothing.
 */
using System;
using System.ComponentModel;
using System.Reflection;
using NormeTra.UaBase;

namespace NormeTra.UaServer
{
    internal class ReferenceModelDescriptor : IReferenceModelDescriptor
    {
        private static readonly object[] s_emptyObjectArray = Array.Empty<object>();
        private readonly object m_instance;
        private readonly PropertyInfo m_property;


        public bool AutoNodeVersion { get; }
        public ExpandedNodeId TypeDefinitionId { get; }
        public ExpandedNodeId ReferenceTypeId { get; }
        public bool IsInverse { get; }
        public bool IsBidirectional { get; }
        public AbsoluteName[] Path => AbsoluteName.EmptyArray;
        public bool IsNotifier => false;
        public object Targets => this.m_property.GetValue(m_instance, s_emptyObjectArray);
        public string PropertyName => this.m_property.Name;

        public ReferenceModelDescriptor(object model, PropertyInfo property, ExpandedNodeId typeDefinitionId, ExpandedNodeId referenceTypeId, bool isInverse, bool isBidirectional, bool autoNodeVersion)
        {
            m_instance = model;
            m_property = property;
            TypeDefinitionId = typeDefinitionId;
            ReferenceTypeId = referenceTypeId;
            IsInverse = isInverse;
            IsBidirectional = isBidirectional;
            AutoNodeVersion = autoNodeVersion;
        }

        public IDisposable SubscribeTargetsChanged(Action<object> onNext)
        {
            return m_instance is INotifyPropertyChanged
                ? new Subscription(onNext, this)
                : EmptyDisposable.Instance;
        }

        sealed class Subscription : IDisposable
        {
            /// <summary>
            /// The owner is cast on every use instead of being stored; subscriptions are created
            /// only when the owner implements INotifyPropertyChanged, so the cast holds.
            /// </summary>
            private INotifyPropertyChanged Parent => (INotifyPropertyChanged)m_descriptor.m_instance;

            internal Subscription(Action<object> action, ReferenceModelDescriptor description)
            {
                m_action = action;
                m_descriptor = description;


                Parent.PropertyChanged += OnPropertyChanged;
            }

            public void Dispose()
            {
                Parent.PropertyChanged -= OnPropertyChanged;
            }

            private void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
            {
                // Only an exact name match rereads the targets; changes to other properties, and a
                // null or empty name, which by convention means all properties changed, are passed
                // over.
                if (e.PropertyName == m_descriptor.PropertyName)
                {
                    m_action(m_descriptor.Targets);
                }
            }

            private readonly Action<object> m_action;
            private readonly ReferenceModelDescriptor m_descriptor;
        }
    }
}
