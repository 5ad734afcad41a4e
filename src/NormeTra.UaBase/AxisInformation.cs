/*
 * The scale and units of one axis of an array value.
 */
namespace NormeTra.UaBase
{
    public class AxisInformation : IEncodeable
    {
        public EUInformation EngineeringUnits { get; set; }

        public Range EURange { get; set; }

        public LocalizedText Title { get; set; }

        public AxisScaleEnumeration AxisScaleType { get; set; }

        public double[] AxisSteps { get; set; }

        /// <summary>
        /// The copy gets its own units, range and step array through their Clone calls. Title stays
        /// shared, which works because LocalizedText never changes after construction.
        /// </summary>
        public object Clone()
        {
            var copy = (AxisInformation)MemberwiseClone();
            copy.EngineeringUnits = (EUInformation)EngineeringUnits?.Clone();
            copy.EURange = (Range)EURange?.Clone();
            copy.AxisSteps = (double[])AxisSteps?.Clone();
            return copy;
        }
    }
}
