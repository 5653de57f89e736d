// Stand-in for Xamarin.Forms.GoogleMaps (MapClickedEventArgs, PinDragEventArgs,
// SelectedPinChangedEventArgs): arguments of the Map events.
using System;

namespace Xamarin.Forms.GoogleMaps
{
    public sealed class MapClickedEventArgs : EventArgs
    {
        public MapClickedEventArgs(Position point)
        {
            Point = point;
        }

        public Position Point { get; }
    }

    public sealed class PinDragEventArgs : EventArgs
    {
        public PinDragEventArgs(Pin pin)
        {
            Pin = pin;
        }

        public Pin Pin { get; }
    }

    public sealed class SelectedPinChangedEventArgs : EventArgs
    {
        public SelectedPinChangedEventArgs(Pin selectedPin)
        {
            SelectedPin = selectedPin;
        }

        public Pin SelectedPin { get; }
    }
}
