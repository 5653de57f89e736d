// Stand-in for UXDivers.Grial: maps the Grial XAML namespace URI to the UXDivers.Grial namespace.
using Xamarin.Forms;

[assembly: XmlnsDefinition("http://uxdivers.com/grial", "UXDivers.Grial")]
