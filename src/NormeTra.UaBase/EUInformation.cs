/*
 * The engineering units of a value.
 */
namespace NormeTra.UaBase
{
    public class EUInformation : IEncodeable
    {
        public string NamespaceUri { get; set; }

        public int UnitId { get; set; }

        public LocalizedText DisplayName { get; set; }

        public LocalizedText Description { get; set; }

        /// <summary>
        /// The copy shares the URI string and both LocalizedText values. A shallow copy is enough
        /// because none of these can change after construction.
        /// </summary>
        public object Clone()
        {
            return MemberwiseClone();
        }
    }
}
