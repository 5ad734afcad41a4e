/*
 * One point of an XY array: a position and its value.
 */
namespace NormeTra.UaBase
{
    public class XVType
    {
        public double X { get; set; }

        public float Value { get; set; }
    }
}
