/*
 * Stands for a declared child object whose property is currently null, and can create that child
 * on request. Create builds an instance of the declared property type through the public
 * constructor with the fewest parameters, provided all of them have defaults. It stores the
 * instance back into the parent's property and returns a collection or object description for it,
 * using the remembered type definition and notifier flag. When no such constructor exists, nothing
 * is assigned and null is returned.
 */
using System.Linq;
using System.Reflection;
using NormeTra.UaBase;

namespace NormeTra.UaServer
{
    internal class OptionalObjectModelDescriptor : IOptionalObjectModelDescriptor
    {
        private readonly object m_parent;
        private readonly PropertyInfo m_property;
        private readonly ExpandedNodeId m_typeDefinition;
        private readonly bool m_isNotifier;

        public AbsoluteName[] Path { get; }
        public bool IsNotifier => m_isNotifier;

        public OptionalObjectModelDescriptor(object model, PropertyInfo property, ExpandedNodeId typeDefinition, AbsoluteName[] name, bool isNotifier)
        {
            m_parent = model;
            m_property = property;
            m_typeDefinition = typeDefinition;
            Path = name;
            m_isNotifier = isNotifier;
        }

        public IModelDescriptor Create()
        {
            var instance = this.CreateInstance();

            if (instance != null)
            {
                // The child is assigned before it is described, so later reads of the parent
                // property, including the next enumeration of the parent's descriptors, see the
                // new child rather than another optional description.
                m_property.SetValue(m_parent, instance);

                // The version flags come from the runtime type of the new instance, which is
                // always the declared property type here.
                var autoNodeVersion =
                    PlatformUtils.GetCustomAttributes<UaAutoNodeVersionAttribute>(instance.GetType(), true).FirstOrDefault();
                bool enableAutoNodeVersion;
                bool autoNodeVersionCreate;
                // Auto node version or node version may be set using attributes.
                if (autoNodeVersion != null)
                {
                    enableAutoNodeVersion = true;
                    autoNodeVersionCreate = autoNodeVersion.CreateNode;
                }
                else
                {
                    enableAutoNodeVersion = false;
                    autoNodeVersionCreate = false;
                }

                if (instance is System.Collections.Specialized.INotifyCollectionChanged incc)
                {
                    return new CollectionModelDescriptor(incc, m_typeDefinition, AbsoluteName.EmptyArray, m_isNotifier, enableAutoNodeVersion, autoNodeVersionCreate);
                }

                return new ObjectModelDescriptor(instance, m_typeDefinition, AbsoluteName.EmptyArray, m_isNotifier, enableAutoNodeVersion, autoNodeVersionCreate);
            }

            return null;
        }

        private object CreateInstance()
        {
            // A parameterless constructor sorts first; otherwise a constructor such as (int size =
            // 10) is chosen and invoked with 10, and interfaces have no constructors, so they give
            // null.
            var defaultConstructor =  m_property.PropertyType.GetConstructors()
                .OrderBy(c => c.GetParameters().Length)
                .Where(c => c.GetParameters().All(p => p.HasDefaultValue))
                .FirstOrDefault();

            if (defaultConstructor != null)
            {
                var parameters = defaultConstructor.GetParameters().Select(p => p.DefaultValue).ToArray();

                return defaultConstructor.Invoke(parameters);
            }

            return null;
        }
    }
}
