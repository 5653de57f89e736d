/*
 * A Xamarin.Forms view that exposes an image Source and a string Status as bindable properties.
 * StatusEnum reads and writes that same Status string as an AvatarStatus, so XAML bindings and
 * code share one stored value.
 */
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorteZa
{
    public partial class AvatarWithStatus : ContentView
    {
        public AvatarWithStatus()
        {
            InitializeComponent();
        }

        public AvatarStatus StatusEnum
        {
            get
            {
                // The parse is case-sensitive, so "offline" would not match Offline.
                if (Enum.TryParse(Status, out AvatarStatus result))
                {
                    return result;
                }

                // A null, empty or unrecognized Status reads as Offline.
                return AvatarStatus.Offline;
            }
            set
            {
                // Stores the enum member's name, so bindings on Status see the change.
                Status = value.ToString();
            }
        }

        public static readonly BindableProperty SourceProperty = BindableProperty.Create("Source", typeof(ImageSource), typeof(AvatarWithStatus), null);

        public ImageSource Source
        {
            get { return (ImageSource)GetValue(SourceProperty); }
            set { SetValue(SourceProperty, value); }
        }

        /// <summary>
        /// Defaults to "Offline", which keeps StatusEnum at Offline before anything is bound.
        /// </summary>
        public static readonly BindableProperty StatusProperty = BindableProperty.Create("Status", typeof(string), typeof(AvatarWithStatus), AvatarStatus.Offline.ToString(), BindingMode.OneWay);

        public string Status
        {
            get { return (string)GetValue(StatusProperty); }
            set { SetValue(StatusProperty, value); }
        }
    }
}
