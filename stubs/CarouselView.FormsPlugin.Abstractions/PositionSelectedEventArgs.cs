// Stand-in for CarouselView.FormsPlugin (PositionSelectedEventArgs): the page a carousel moved to.
using System;

namespace CarouselView.FormsPlugin.Abstractions
{
    public class PositionSelectedEventArgs : EventArgs
    {
        public PositionSelectedEventArgs(int newValue)
        {
            NewValue = newValue;
        }

        public int NewValue { get; }
    }
}
