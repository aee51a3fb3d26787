/*
 * Covers an element with a translucent rectangle while its attached IsAdornerVisible property is
 * true. A property change calls Update, which removes any existing overlay from the element's
 * adorner layer and adds a new one when the value is true. An element that has no adorner layer
 * yet waits for its Loaded event and then applies the value it holds at that moment.
 */
using System.Windows;
using System.Windows.Documents;
using System.Windows.Media;

namespace Siemens.Welrator.PlcSim.Common.UI
{
    /// <summary>
    /// A translucent layer over an element, shown while the attached IsAdornerVisible is true
    /// (e.g. while the view is busy).
    /// </summary>
    public class OverlayAdorner : Adorner
    {
        public static readonly DependencyProperty IsAdornerVisibleProperty = DependencyProperty.RegisterAttached(
            "IsAdornerVisible", typeof(bool), typeof(OverlayAdorner), new PropertyMetadata(false, OnIsAdornerVisibleChanged));

        /// <summary>
        /// One brush instance is shared by every overlay.
        /// </summary>
        private static readonly Brush Overlay = new SolidColorBrush(Color.FromArgb(128, 255, 255, 255));

        public OverlayAdorner(UIElement adornedElement) : base(adornedElement)
        {
            // The overlay ignores hit testing, so mouse input passes through to the covered
            // element.
            IsHitTestVisible = false;
        }

        public static bool GetIsAdornerVisible(DependencyObject element)
        {
            return (bool)element.GetValue(IsAdornerVisibleProperty);
        }

        public static void SetIsAdornerVisible(DependencyObject element, bool value)
        {
            element.SetValue(IsAdornerVisibleProperty, value);
        }

        protected override void OnRender(DrawingContext drawingContext)
        {
            // The rectangle starts at the element's origin and spans its render size, so it
            // follows the element's size on each render.
            drawingContext.DrawRectangle(Overlay, null, new Rect(AdornedElement.RenderSize));
        }

        private static void OnIsAdornerVisibleChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // Only UI elements can carry adorners; the property is ignored on any other
            // DependencyObject.
            if (d is UIElement element)
            {
                Update(element, (bool)e.NewValue);
            }
        }

        /// <summary>
        /// An element not yet in a visual tree has no adorner layer: the overlay is then placed once
        /// it is loaded.
        /// </summary>
        private static void Update(UIElement element, bool visible)
        {
            AdornerLayer layer = AdornerLayer.GetAdornerLayer(element);
            if (layer == null)
            {
                if (element is FrameworkElement fe)
                {
                    // Removing before adding keeps a single Loaded handler even if the value
                    // changes several times before loading.
                    fe.Loaded -= OnLoaded;
                    fe.Loaded += OnLoaded;
                }
                return;
            }

            // GetAdorners returns null when the element has no adorners, hence the empty array.
            foreach (Adorner adorner in layer.GetAdorners(element) ?? new Adorner[0])
            {
                // Removing every existing overlay first means repeated true values never stack
                // overlays, and false simply leaves none.
                if (adorner is OverlayAdorner)
                {
                    layer.Remove(adorner);
                }
            }
            if (visible)
            {
                layer.Add(new OverlayAdorner(element));
            }
        }

        private static void OnLoaded(object sender, RoutedEventArgs e)
        {
            var element = (FrameworkElement)sender;
            // The handler removes itself, so it runs once per wait. It reads the current property
            // value, not the one from the change that registered it.
            element.Loaded -= OnLoaded;
            Update(element, GetIsAdornerVisible(element));
        }
    }
}
