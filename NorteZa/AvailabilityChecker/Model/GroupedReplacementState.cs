using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace NorteZa.AvailabilityChecker.Model
{
    /// <summary>
    /// State of the grouped list on the availability page: whether its substitutes are expanded.
    /// </summary>
    public class GroupedReplacementState : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        private bool isExpanded;
        public bool IsExpanded
        {
            get { return isExpanded; }
            set
            {
                isExpanded = value;
                OnPropertyChanged();
            }
        }

        protected void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
