using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace NorteZa.AvailabilityChecker.Model
{
    /// <summary>
    /// Page state of the availability page: its title and whether a product row is expanded.
    /// </summary>
    public class AvailabilityCheckerState : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        private bool initialized;

        private string pageTitle;
        public string PageTitle
        {
            get { return pageTitle; }
            set
            {
                pageTitle = value;
                OnPropertyChanged();
            }
        }

        private bool ifExpand;
        public bool IfExpand
        {
            get { return ifExpand; }
            set
            {
                ifExpand = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Runs the first-time set-up once; later calls do nothing.
        /// </summary>
        public void InitOntime()
        {
            if (initialized) return;
            initialized = true;
            IfExpand = false;
        }

        protected void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
