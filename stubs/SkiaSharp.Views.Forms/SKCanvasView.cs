// Stand-in for SkiaSharp.Views.Forms (SKCanvasView): a view drawn by PaintSurface handlers. With no
// renderer, InvalidateSurface draws into an in-memory raster surface of the view's size (1x1 before
// layout) so the handlers really run.
using System;
using Xamarin.Forms;

namespace SkiaSharp.Views.Forms
{
    public class SKCanvasView : View
    {
        public event EventHandler<SKPaintSurfaceEventArgs> PaintSurface;

        /// <summary>Asks for a redraw; here the drawing happens at once.</summary>
        public void InvalidateSurface()
        {
            int width = Width > 0 ? (int)Math.Ceiling(Width) : 1;
            int height = Height > 0 ? (int)Math.Ceiling(Height) : 1;
            var info = new SKImageInfo(width, height, SKImageInfo.PlatformColorType, SKAlphaType.Premul);
            using (SKSurface surface = SKSurface.Create(info))
            {
                OnPaintSurface(new SKPaintSurfaceEventArgs(surface, info));
            }
        }

        protected virtual void OnPaintSurface(SKPaintSurfaceEventArgs e)
        {
            PaintSurface?.Invoke(this, e);
        }
    }
}
