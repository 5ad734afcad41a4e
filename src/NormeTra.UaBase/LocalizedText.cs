/*
 * A text with an optional locale. It never changes after construction; Clone still returns a new
 * instance, as the models expect of a copy.
 */
using System;

namespace NormeTra.UaBase
{
    /// <summary>
    /// A text in a locale.
    /// </summary>
    public class LocalizedText : ICloneable
    {
        public LocalizedText(string text) : this(null, text)
        {
        }

        public LocalizedText(string locale, string text)
        {
            Locale = locale;
            Text = text;
        }

        public string Locale { get; }

        public string Text { get; }

        public object Clone()
        {
            return MemberwiseClone();
        }

        public override string ToString()
        {
            return Text ?? string.Empty;
        }
    }
}
