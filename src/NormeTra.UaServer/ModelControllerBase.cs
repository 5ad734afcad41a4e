/*
 * The base of every model class. SetField stores a property's new value and raises PropertyChanged
 * with the property's name when the value changed; setting the value it already has raises nothing.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace NormeTra.UaServer
{
    /// <summary>
    /// Stores model values and reports their changes.
    /// </summary>
    public abstract class ModelControllerBase : INotifyPropertyChanged
    {
        /// <summary>
        /// Raised after a property has changed.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Stores <paramref name="value"/> in <paramref name="field"/> and reports the change.
        /// </summary>
        /// <returns>True when the value changed.</returns>
        protected bool SetField<T>(ref T field, T value, [CallerMemberName] string propertyName = null)
        {
            if (EqualityComparer<T>.Default.Equals(field, value))
            {
                return false;
            }

            field = value;
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
            return true;
        }
    }
}
