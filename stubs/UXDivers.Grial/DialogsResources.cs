// Stand-in for UXDivers.Grial: DialogsResources, the dialog resource dictionary merged by NotificationPopup.
using Xamarin.Forms;

namespace UXDivers.Grial
{
    /// <summary>Holds the notification keys NotificationPopup reads with StaticResource.</summary>
    public class DialogsResources : ResourceDictionary
    {
        public DialogsResources()
        {
            Add("NotificationsVerticalPositioning", LayoutOptions.Start);
            Add("NotificationsPadding", new Thickness(20d));
        }
    }
}
