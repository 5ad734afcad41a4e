/*
 * The OPC UA Guid type.
 */
using System;

namespace NormeTra.UaBase
{
    /// <summary>
    /// Wraps a .NET Guid given to the constructor; Variant.ToGuid unwraps it through the implicit
    /// conversion.
    /// </summary>
    public struct Uuid
    {
        public Uuid(Guid guid)
        {
            m_guid = guid;
        }

        public static implicit operator Guid(Uuid value) => value.m_guid;

        private readonly Guid m_guid;
    }
}
