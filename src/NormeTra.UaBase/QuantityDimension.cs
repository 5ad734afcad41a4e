/*
 * The exponents of the base quantities that make up a quantity.
 */
namespace NormeTra.UaBase
{
    /// <summary>
    /// Each exponent is a signed byte from -128 to 127. Velocity, for example, is LengthExponent 1
    /// with TimeExponent -1.
    /// </summary>
    public class QuantityDimension : IEncodeable
    {
        public sbyte MassExponent { get; set; }

        public sbyte LengthExponent { get; set; }

        public sbyte TimeExponent { get; set; }

        public sbyte ElectricCurrentExponent { get; set; }

        public sbyte AmountOfSubstanceExponent { get; set; }

        public sbyte LuminousIntensityExponent { get; set; }

        public sbyte AbsoluteTemperatureExponent { get; set; }

        public sbyte DimensionlessExponent { get; set; }

        /// <summary>
        /// MemberwiseClone already gives a full copy here because every field is an sbyte value.
        /// </summary>
        public object Clone()
        {
            return MemberwiseClone();
        }
    }
}
