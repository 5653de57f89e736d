using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace NorteZa
{
    /// <summary>
    /// Base of the bindable models: raises PropertyChanged for the name a setter passes (or, with
    /// no argument, the calling property's own name).
    /// </summary>
    public class ObservableObject : INotifyPropertyChanged
    {
        readonly bool checkPropertyNames;

        public event PropertyChangedEventHandler PropertyChanged;

        public ObservableObject() : this(false)
        {
        }

        /// <summary>
        /// With checkPropertyNames true, NotifyPropertyChanged throws for a name that is not a
        /// public property of the object, so a misspelt name shows up at once instead of leaving a
        /// binding stale. The models pass false.
        /// </summary>
        public ObservableObject(bool checkPropertyNames)
        {
            this.checkPropertyNames = checkPropertyNames;
        }

        /// <summary>
        /// A null or empty name tells the bindings that every property changed.
        /// </summary>
        protected void NotifyPropertyChanged([CallerMemberName] string propertyName = null)
        {
            if (checkPropertyNames && !string.IsNullOrEmpty(propertyName) && GetType().GetProperty(propertyName) == null)
            {
                throw new ArgumentException("No public property named " + propertyName + " on " + GetType().Name, nameof(propertyName));
            }
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
