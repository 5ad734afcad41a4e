/*
 * Holds one value of any OPC UA type, a scalar or an array, or nothing (Variant.Null). The ToXxx
 * conversions read the value as the named type, converting numbers and text where .NET can and
 * giving the type's default for a null value; GetValue gives the value when it has the asked type
 * and the given default otherwise.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace NormeTra.UaBase
{
    /// <summary>
    /// A value of any type.
    /// </summary>
    public struct Variant
    {
        public static readonly Variant Null = default(Variant);

        #region Constructors
        public Variant(object value)
        {
            m_value = value;
        }
        #endregion

        #region Public Properties
        public object Value => m_value;

        public bool IsNull => m_value == null;
        #endregion

        #region Conversions
        public bool ToBoolean() => Convert.ToBoolean(m_value, CultureInfo.InvariantCulture);

        public byte ToByte() => Convert.ToByte(m_value, CultureInfo.InvariantCulture);

        public ushort ToUInt16() => Convert.ToUInt16(m_value, CultureInfo.InvariantCulture);

        public int ToInt32() => Convert.ToInt32(m_value, CultureInfo.InvariantCulture);

        public uint ToUInt32() => Convert.ToUInt32(m_value, CultureInfo.InvariantCulture);

        public ulong ToUInt64() => Convert.ToUInt64(m_value, CultureInfo.InvariantCulture);

        public double ToDouble() => Convert.ToDouble(m_value, CultureInfo.InvariantCulture);

        public DateTime ToDateTime() => Convert.ToDateTime(m_value, CultureInfo.InvariantCulture);

        public Guid ToGuid() => m_value is Uuid uuid ? (Guid)uuid : m_value is Guid guid ? guid : Guid.Empty;

        public NodeId ToNodeId() => m_value as NodeId;

        public byte[] ToByteString() => m_value as byte[];

        public byte[][] ToByteStringArray() => (m_value as IEnumerable<byte[]>)?.ToArray();

        public string[] ToStringArray() => (m_value as IEnumerable<string>)?.ToArray();

        /// <summary>
        /// The value if it is a <typeparamref name="T"/>, an enumeration also from its number;
        /// otherwise <paramref name="defaultValue"/>.
        /// </summary>
        public T GetValue<T>(T defaultValue)
        {
            if (m_value is T value)
            {
                return value;
            }

            if (typeof(T).IsEnum && m_value != null && m_value.GetType().IsPrimitive)
            {
                return (T)Enum.ToObject(typeof(T), m_value);
            }

            return defaultValue;
        }

        public override string ToString()
        {
            return Convert.ToString(m_value, CultureInfo.InvariantCulture);
        }

        public static implicit operator Variant(ushort value) => new Variant(value);
        public static implicit operator Variant(uint value) => new Variant(value);
        public static implicit operator Variant(double value) => new Variant(value);
        public static implicit operator Variant(string value) => new Variant(value);
        public static implicit operator Variant(DateTime value) => new Variant(value);
        public static implicit operator Variant(byte[] value) => new Variant(value);
        public static implicit operator Variant(NodeId value) => new Variant(value);
        public static implicit operator Variant(NodeId[] value) => new Variant(value);
        public static implicit operator Variant(LocalizedText value) => new Variant(value);
        public static implicit operator Variant(LocalizedText[] value) => new Variant(value);
        public static implicit operator Variant(StatusCode value) => new Variant(value);
        #endregion

        private readonly object m_value;
    }
}
