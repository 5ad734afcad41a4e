/*
 * Names the type definition that a model class maps to.
 */
using System;

namespace NormeTra.UaBase
{
    [AttributeUsage(AttributeTargets.Class, Inherited = false)]
    public class UaTypeDefinitionAttribute : Attribute
    {
        /// <summary>
        /// The numeric identifier of the type definition.
        /// </summary>
        public uint NodeId { get; set; }

        public string NamespaceUri { get; set; }
    }
}
