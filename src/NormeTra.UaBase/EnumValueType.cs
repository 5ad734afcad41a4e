/*
 * One value of an enumeration with its name and description.
 */
namespace NormeTra.UaBase
{
    public class EnumValueType
    {
        public long Value { get; set; }

        public LocalizedText DisplayName { get; set; }

        public LocalizedText Description { get; set; }
    }
}
