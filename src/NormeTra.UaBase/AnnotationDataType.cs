/*
 * An annotation of a quantity.
 */
namespace NormeTra.UaBase
{
    public class AnnotationDataType
    {
        public string Annotation { get; set; }

        public string Discipline { get; set; }

        public string Uri { get; set; }
    }
}
