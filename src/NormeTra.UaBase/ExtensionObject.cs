/*
 * Carries a structure whose type is known only at run time.
 */
using System;

namespace NormeTra.UaBase
{
    public class ExtensionObject : ICloneable
    {
        public ExtensionObject(IEncodeable body)
        {
            Body = body;
        }

        public IEncodeable Body { get; }

        /// <summary>
        /// A copy with a copy of the body.
        /// </summary>
        public object Clone()
        {
            return new ExtensionObject((IEncodeable)Body?.Clone());
        }
    }
}
