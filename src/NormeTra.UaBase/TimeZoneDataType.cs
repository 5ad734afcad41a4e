/*
 * The offset of a local time from UTC, in minutes.
 */
namespace NormeTra.UaBase
{
    public class TimeZoneDataType : IEncodeable
    {
        public short Offset { get; set; }

        public bool DaylightSavingInOffset { get; set; }

        public object Clone()
        {
            return MemberwiseClone();
        }
    }
}
