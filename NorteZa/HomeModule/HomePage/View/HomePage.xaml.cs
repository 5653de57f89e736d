/*
 * Paints a filled circle onto SkiaSharp canvas views, gray or green, with both paint handlers
 * passing their color to one shared drawing routine.
 */
using SkiaSharp;
using SkiaSharp.Views.Forms;
using FormsColor = Xamarin.Forms.Color;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;



namespace NorteZa.HomeModule.HomePage.View
{

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HomePage : ContentPage
    {
        public HomePage() => InitializeComponent();

        void CircleCanvasView_PaintSurface(object sender, SKPaintSurfaceEventArgs e)
        {
            InitializeCanvasView(e.Info, e.Surface, FormsColor.Gray);
        }

        void CircleCanvasView_PaintSurfaceGreen(object sender, SKPaintSurfaceEventArgs e)
        {
            InitializeCanvasView(e.Info, e.Surface, FormsColor.FromHex("#60ba46"));
        }

        void InitializeCanvasView(SKImageInfo info, SKSurface surface, FormsColor color)
        {
            SKCanvas canvas = surface.Canvas;

            // Clearing first keeps repaints from drawing over the previous frame.
            canvas.Clear();

            SKPaint paint = new SKPaint
            {
                Style = SKPaintStyle.Fill,
                Color = color.ToSKColor()
            };

            // Integer division centers it: a 101 by 80 pixel surface gives (50, 40); the radius
            // stays 36 pixels whatever the size.
            canvas.DrawCircle(info.Width / 2, info.Height / 2, 36, paint);
        }
    }
}
