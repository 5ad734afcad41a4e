/*
 * A structured OPC UA value. Its Clone returns a copy that shares nothing mutable with it.
 */
using System;

namespace NormeTra.UaBase
{
    public interface IEncodeable : ICloneable
    {
    }
}
