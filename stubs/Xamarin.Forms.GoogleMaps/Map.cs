// Stand-in for Xamarin.Forms.GoogleMaps (Map): a map view. Nothing is drawn; the map keeps its
// pins in an ObservableCollection, MoveToRegion sets VisibleRegion, and changing SelectedPin raises
// SelectedPinChanged. Taps and drags come from a renderer, which calls SendMapClicked and
// SendPinDragEnd.
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Collections.Specialized;

namespace Xamarin.Forms.GoogleMaps
{
    public class Map : View
    {
        public static readonly BindableProperty SelectedPinProperty = BindableProperty.Create(
            nameof(SelectedPin), typeof(Pin), typeof(Map), null, BindingMode.TwoWay,
            propertyChanged: (b, o, n) => ((Map)b).SelectedPinChanged?.Invoke(b, new SelectedPinChangedEventArgs((Pin)n)));

        private readonly ObservableCollection<Pin> pins = new ObservableCollection<Pin>();

        public Map()
        {
            pins.CollectionChanged += OnPinsChanged;
        }

        public event EventHandler<MapClickedEventArgs> MapClicked;

        public event EventHandler<PinDragEventArgs> PinDragEnd;

        public event EventHandler<SelectedPinChangedEventArgs> SelectedPinChanged;

        public ObservableCollection<Pin> Pins => pins;

        public Pin SelectedPin
        {
            get => (Pin)GetValue(SelectedPinProperty);
            set => SetValue(SelectedPinProperty, value);
        }

        /// <summary>The region last moved to; null until MoveToRegion is called.</summary>
        public MapSpan VisibleRegion { get; private set; }

        public void MoveToRegion(MapSpan mapSpan, bool animate = true)
        {
            if (mapSpan == null)
            {
                throw new ArgumentNullException(nameof(mapSpan));
            }

            VisibleRegion = mapSpan;
            OnPropertyChanged(nameof(VisibleRegion));
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void SendMapClicked(Position point)
        {
            MapClicked?.Invoke(this, new MapClickedEventArgs(point));
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void SendPinDragEnd(Pin pin)
        {
            PinDragEnd?.Invoke(this, new PinDragEventArgs(pin));
        }

        private void OnPinsChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // A removed pin can no longer be the selected one (Clear reports a Reset).
            Pin selected = SelectedPin;
            if (selected != null && !pins.Contains(selected))
            {
                SelectedPin = null;
            }
        }
    }
}
