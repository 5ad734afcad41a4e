/*
 * Describes a model object and, on demand, all of its published parts. ModelDescriptors reflects
 * over the runtime type from the most derived class upward and lazily yields one child description
 * per annotated member. Instance declarations become nested object, collection, optional-object or
 * attribute descriptions, reference properties become reference descriptions, and event-source
 * properties yield condition or event descriptions. The type's own events, the object itself as a
 * condition and its method dispatcher follow. An optional static annotator on the type can adjust
 * each declaration by property name, and Activate lets an activatable model start work for a
 * request and stop it later.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using NormeTra.UaBase;

namespace NormeTra.UaServer
{
    internal class ObjectModelDescriptor : IObjectModelDescriptor
    {
        /// <summary>
        /// Shared empty index array for reads of non-indexed properties, so no array is allocated
        /// per read.
        /// </summary>
        private static readonly object[] s_emptyObjectArray = Array.Empty<object>();
        private readonly object m_instance;

        public AbsoluteName[] Path { get; }
        public bool IsNotifier { get; }
        public bool AutoNodeVersion { get; }
        public bool CreateNodeVersion { get; }

        /// <summary>
        /// Looks for a public static ModelAnnotator property, including one inherited from a base
        /// class, and reads it; a missing or unreadable property, or a value of another type, gives
        /// null, and then annotations are left unchanged.
        /// </summary>
        static ModelAnnotator GetModelAnnotator(Type type)
        {
            var annotate = type.GetProperty("ModelAnnotator", BindingFlags.Static | BindingFlags.FlattenHierarchy | BindingFlags.Public);
            return annotate != null && annotate.CanRead ? annotate.GetValue(null, null) as ModelAnnotator : null;
        }

        /// <summary>
        /// The sequence is produced lazily by an iterator, so the reflection and property reads run
        /// again on every enumeration and see the property values at that moment.
        /// </summary>
        public IEnumerable<IModelDescriptor> ModelDescriptors
        {
            get
            {
                var type = m_instance.GetType();
                var annotate = GetModelAnnotator(type);

                // properties
                foreach (var property in this.GetProperties(type))
                {
                    // instance declaration
                    var instanceDeclaration = PlatformUtils.GetCustomAttributes<UaInstanceDeclarationAttribute>(property, true)
                        .FirstOrDefault();

                    if (instanceDeclaration != null)
                    {
                        var instanceDeclarationAnnotation = new InstanceAnnotation(instanceDeclaration);
                        // The annotator may change the init and bind modes for this property name;
                        // those modes are used only when the property becomes an attribute
                        // description below.
                        annotate?.AdjustAnnotation(property.Name, ref instanceDeclarationAnnotation);

                        // object instance declaration
                        var typeDefinition = PlatformUtils.GetCustomAttributes<UaTypeDefinitionAttribute>(property.PropertyType, true)
                            .FirstOrDefault();
                        var absoluteNames = GetAbsoluteNames(property.Name, instanceDeclaration);
                        var notifier = PlatformUtils.GetCustomAttributes<UaNotifierAttribute>(property, true).OfType<UaNotifierAttribute>().Any();

                        // Whether the declared property type carries a type definition decides
                        // between a child object and a single attribute of this node.
                        if (typeDefinition != null)
                        {
                            var value = property.GetValue(m_instance, s_emptyObjectArray);
                            // A notifier attribute on the property type counts only when the
                            // property itself has none; either one makes the child a notifier.
                            if (!notifier)
                            {
                                notifier = PlatformUtils.GetCustomAttributes<UaNotifierAttribute>(property.PropertyType, true).OfType<UaNotifierAttribute>().Any();
                            }

                            // A null object property becomes an optional description that can
                            // create and assign the child later, and it keeps the declared type's
                            // definition.
                            if (value == null)
                            {
                                yield return new OptionalObjectModelDescriptor(m_instance, property, typeDefinition.ExpandedNodeId, absoluteNames, notifier);
                            }
                            else
                            {
                                // the type definition can be replaced by its model.
                                var t = value.GetType();
                                var td = PlatformUtils.GetCustomAttributes<UaTypeDefinitionAttribute>(t, true).FirstOrDefault();
                                // The value's runtime type may carry its own type definition,
                                // which replaces the declared one; a property declared as a base
                                // type that holds a subclass with a more specific definition
                                // publishes the subclass's type.
                                if (td != null)
                                {
                                    typeDefinition = td;
                                }

                                // As in the top-level factory, a version attribute on the value's
                                // runtime type enables automatic node versions and decides whether
                                // the version node is created.
                                var autoNodeVersion =
                                    PlatformUtils.GetCustomAttributes<UaAutoNodeVersionAttribute>(t, true).FirstOrDefault();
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

                                // Collection values get a collection description so that their
                                // items and changes can be tracked; both kinds recurse when their
                                // own ModelDescriptors is enumerated.
                                if (value is System.Collections.Specialized.INotifyCollectionChanged incc)
                                {
                                    yield return new CollectionModelDescriptor(incc, typeDefinition.ExpandedNodeId, absoluteNames, notifier, enableAutoNodeVersion, autoNodeVersionCreate);
                                }
                                else
                                {
                                    yield return new ObjectModelDescriptor(value, typeDefinition.ExpandedNodeId, absoluteNames, notifier, enableAutoNodeVersion, autoNodeVersionCreate);
                                }
                            }
                        }
                        else
                        {
                            // Without a type definition the property maps to one node attribute:
                            // the Value attribute when the declaration says so or gives id 0,
                            // otherwise the declared id. For example, AttributeId 0 with IsValue
                            // false still maps to Value.
                            var id = instanceDeclaration.IsValue || instanceDeclaration.AttributeId == 0
                                ? Attributes.Value
                                : instanceDeclaration.AttributeId;

                            yield return new AttributeModelDescriptor(
                                m_instance,
                                property,
                                absoluteNames,
                                id,
                                instanceDeclarationAnnotation.InitMode,
                                instanceDeclarationAnnotation.BindMode,
                                notifier);
                        }
                        // Instance declarations take priority, so a property that carries one is
                        // never checked for reference or event attributes.
                        continue;
                    }

                    // Reference
                    var reference = PlatformUtils.GetCustomAttributes<UaReferenceAttribute>(property, true).FirstOrDefault();
                    if (reference != null)
                    {
                        // The reference takes this object's type definition and auto-version flag,
                        // not anything from the property type, and its targets are read from the
                        // property each time they are requested.
                        yield return new ReferenceModelDescriptor(
                            m_instance,
                            property,
                            this.TypeDefinitionId,
                            reference.ExpandedNodeId,
                            reference.IsInverse,
                            reference.IsBidirectional,
                            this.AutoNodeVersion
                            );

                        continue;
                    }

                    // EventSource
                    if (PlatformUtils.GetCustomAttributes<UaEventAttribute>(property, true).FirstOrDefault() == null)
                    {
                        // Properties that carry none of the three attributes are not published.
                        continue;
                    }

                    // The event-source property is read once, here; a condition model value
                    // becomes a condition description without nodes of its own, any other
                    // value is scanned for attributed events, and a null value has none.
                    var eventObject = property.GetValue(m_instance, s_emptyObjectArray);
                    if (eventObject is ConditionModel condition)
                    {
                        yield return new ConditionModelDescriptor(condition, AbsoluteName.EmptyArray, false);
                        continue;
                    }

                    // Events of the source object are walked most-derived first with name
                    // duplicates removed, and their descriptions subscribe on the source object,
                    // not on this one.
                    foreach (var eventInfo in this.GetEvents(eventObject?.GetType()))
                    {
                        if (PlatformUtils.GetCustomAttributes<UaEventAttribute>(eventInfo, true).FirstOrDefault() == null)
                        {
                            continue;
                        }

                        yield return new EventModelDescriptor(eventObject, eventInfo, AbsoluteName.EmptyArray);
                    }
                }

                // events
                foreach (var eventInfo in this.GetEvents(type))
                {
                    if (PlatformUtils.GetCustomAttributes<UaEventAttribute>(eventInfo, true).FirstOrDefault() == null)
                    {
                        continue;
                    }

                    yield return new EventModelDescriptor(m_instance, eventInfo, AbsoluteName.EmptyArray);
                }

                // conditions
                if (m_instance is ICondition instanceCondition)
                {
                    // Unlike condition-model properties above, an object that is itself a
                    // condition is described as having nodes in the address space.
                    yield return new ConditionModelDescriptor(instanceCondition, AbsoluteName.EmptyArray, true);
                }

                // asynchronous method dispatchers
                if (m_instance is IAsyncMethodDispatcher asyncMethodDispatcher)
                {
                    // The asynchronous dispatcher takes precedence, so an object implementing both
                    // interfaces yields only the asynchronous methods description.
                    yield return new AsyncMethodsModelDescriptor(asyncMethodDispatcher, AbsoluteName.EmptyArray);
                }
                // methods
                else if (m_instance is IMethodDispatcher methodDispatcher)
                {
                    yield return new MethodsModelDescriptor(methodDispatcher, AbsoluteName.EmptyArray);
                }
            }
        }

        public ExpandedNodeId TypeDefinitionId { get; }

        public ObjectModelDescriptor(object instance, ExpandedNodeId typeDefinitionId, AbsoluteName[] path, bool isNotifier, bool autoNodeVersion, bool createNodeVersion)
        {
            m_instance = instance;
            TypeDefinitionId = typeDefinitionId;
            Path = path;
            IsNotifier = isNotifier;
            AutoNodeVersion = autoNodeVersion;
            CreateNodeVersion = createNodeVersion;
        }

        /// <summary>
        /// Returns a handle whose disposal calls DeactivateModel at most once, or null when the
        /// model needs no activation, so callers must check for null before disposing.
        /// </summary>
        public IDisposable Activate(RequestContext context)
        {
            if (this.m_instance is IActivatableModel activatableModel)
            {
                activatableModel.ActivateModel(context);
                return new AnonymousDisposable(activatableModel.DeactivateModel);
            }

            return null;
        }

        #region Private Methods

        /// <summary>
        /// Attribute-style declarations get an empty path. Otherwise the browse name defaults to
        /// the property name and the namespace to the standard OPC UA namespace, and the attribute
        /// can override either one.
        /// </summary>
        static AbsoluteName[] GetAbsoluteNames(string name, UaInstanceDeclarationAttribute attribute)
        {
            if (attribute.IsAttribute) return AbsoluteName.EmptyArray;

            var browseName = name;
            var namespaceUri = "http://opcfoundation.org/UA/";

            if (attribute.NamespaceUri != null)
            {
                namespaceUri = attribute.NamespaceUri;
            }

            if (attribute.BrowseName != null)
            {
                browseName = attribute.BrowseName;
            }

            return new[] {new AbsoluteName(browseName, namespaceUri) };
        }

        /// <summary>
        /// Walks the class chain from the runtime type upward and lists only the public instance
        /// properties declared at each level; the name set keeps the most derived property of each
        /// name, so a redeclared or overridden property is yielded once.
        /// </summary>
        IEnumerable<PropertyInfo> GetProperties(Type type)
        {
            var baseNames = new HashSet<string>();

            while (type != null)
            {
                foreach (var property in type.GetProperties(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly))
                {
                    if (baseNames.Add(property.Name))
                    {
                        yield return property;
                    }
                }

                type = type.BaseType;
            }
        }

        /// <summary>
        /// Uses the same most-derived-first walk as GetProperties, applied to public instance
        /// events and deduplicated by event name.
        /// </summary>
        IEnumerable<EventInfo> GetEvents(Type type)
        {
            var baseNames = new HashSet<string>();

            while (type != null)
            {
                foreach (var eventInfo in type.GetEvents(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly))
                {
                    if (baseNames.Add(eventInfo.Name))
                    {
                        yield return eventInfo;
                    }
                }

                type = type.BaseType;
            }
        }
        #endregion
    }
}
