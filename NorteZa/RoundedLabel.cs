using Xamarin.Forms;

namespace NorteZa
{
    /// <summary>A label drawn on a rounded background (the validation message of PasswordRecoveryPage).</summary>
    public class RoundedLabel : Label
    {
    }
}
