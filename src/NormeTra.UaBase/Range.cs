/*
 * A range of values from Low to High.
 */
namespace NormeTra.UaBase
{
    public class Range : IEncodeable
    {
        public double Low { get; set; }

        public double High { get; set; }

        public object Clone()
        {
            return MemberwiseClone();
        }
    }
}
