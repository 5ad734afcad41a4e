/*
 * Builds the top-level description of a model object from attributes on its runtime type. The type
 * must carry a type-definition attribute, and that attribute's node id becomes the description's
 * type. A notifier attribute and an auto-node-version attribute set the remaining flags. Objects
 * that raise collection changes get a collection description, all others an object description,
 * and both start from an empty path.
 */
using System;
using System.Linq;
using NormeTra.UaBase;

namespace NormeTra.UaServer
{
    internal static class ModelDescriptor
    {
        public static IModelDescriptor GetModelDescription(object instance)
        {
            if (instance == null) throw new ArgumentNullException(nameof(instance));

            var type = instance.GetType();

            // Attributes are read with inheritance, so a base class's type definition applies to
            // its subclasses; when several are found, the first one wins.
            var typeDefinition = PlatformUtils.GetCustomAttributes<UaTypeDefinitionAttribute>(type, true).FirstOrDefault();
            var notifier = PlatformUtils.GetCustomAttributes<UaNotifierAttribute>(type, true).Any();
            if (typeDefinition == null)
                throw new InvalidOperationException($"The type {type} is not decorated by an UaTypeDefinitionAttribute.");

            var autoNodeVersion = PlatformUtils.GetCustomAttributes<UaAutoNodeVersionAttribute>(type, true).FirstOrDefault();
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
                return new CollectionModelDescriptor(incc, typeDefinition.ExpandedNodeId, AbsoluteName.EmptyArray, notifier, enableAutoNodeVersion, autoNodeVersionCreate);
            }

            return new ObjectModelDescriptor(instance, typeDefinition.ExpandedNodeId, AbsoluteName.EmptyArray, notifier, enableAutoNodeVersion, autoNodeVersionCreate);
        }
    }
}
