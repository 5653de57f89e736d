/*
 * Describes one side-bar entry; only IsVisibleMenu notifies observers through
 * NotifyPropertyChanged, so it can be toggled while bound.
 */
using Xamarin.Forms;

namespace NorteZa.UtilityModule.Model
{
    public class SideBarModel : ObservableObject
    {
        public SideBarModel() : base(false)
        {
        }

        /// <summary>
        /// Title, SecondoryTitle and IconSource raise no notification, so set them before binding.
        /// </summary>
        public string Title { get; set; }

        public string SecondoryTitle { get; set; }

        public string IconSource { get; set; }
        private bool isVisibleMenu;
        public bool IsVisibleMenu
        {
            get { return isVisibleMenu; }
            set
            {
                isVisibleMenu = value;
                NotifyPropertyChanged(nameof(IsVisibleMenu));
            }
        }
    }
}
