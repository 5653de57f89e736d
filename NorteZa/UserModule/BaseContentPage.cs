using Xamarin.Forms;

namespace NorteZa.UserModule
{
    /// <summary>
    /// Base page of the sign-in, OTP and item detail screens (the XAML root base:BaseContentPage).
    /// It adds nothing to ContentPage: the view model is bound and told about Appearing by the
    /// navigation service, as for every other page.
    /// </summary>
    public class BaseContentPage : ContentPage
    {
    }
}
