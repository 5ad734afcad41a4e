/*
 * Marks a model property as a child of its type, or as one of its attributes or its value.
 */
using System;

namespace NormeTra.UaBase
{
    [AttributeUsage(AttributeTargets.Property)]
    public class UaInstanceDeclarationAttribute : Attribute
    {
        public string NamespaceUri { get; set; }

        /// <summary>
        /// The property holds the variable's value.
        /// </summary>
        public bool IsValue { get; set; }

        /// <summary>
        /// The property holds the attribute <see cref="AttributeId"/>.
        /// </summary>
        public bool IsAttribute { get; set; }

        public uint AttributeId { get; set; }
    }
}
