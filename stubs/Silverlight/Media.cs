// Stand-in for the Silverlight runtime's types: brushes, transforms, geometry, images and the visual tree
// helper (System.Windows.Media, System.Windows.Media.Imaging). Nothing is drawn.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Controls.Primitives;

namespace System.Windows.Media
{
    /// <summary>
    /// Brushes, transforms, geometry and images only hold their properties, with no effect.
    /// VisualTreeHelper walks the tree through UIElement's parent and child lists and copies
    /// Popup's list of open popups.
    /// </summary>
    public abstract class Brush : DependencyObject { }

    // Nothing is drawn, so its colour is not kept.
    public sealed class SolidColorBrush : Brush { }

    public abstract class Transform : DependencyObject { }

    [Markup.ContentProperty("Children")]
    public sealed class TransformGroup : Transform
    {
        public TransformGroup() { Children = new List<Transform>(); }
        public List<Transform> Children { get; private set; }
    }

    public sealed class TranslateTransform : Transform
    {
        public double X { get; set; }
    }

    public abstract class Geometry : DependencyObject { }

    public sealed class RectangleGeometry : Geometry
    {
        public Rect Rect { get; set; }
    }

    public abstract class ImageSource : DependencyObject { }

    public static class VisualTreeHelper
    {
        public static DependencyObject GetParent(DependencyObject reference)
        {
            UIElement e = reference as UIElement;
            return e == null ? null : e.VisualParent;
        }

        public static int GetChildrenCount(DependencyObject reference)
        {
            UIElement e = reference as UIElement;
            return e == null ? 0 : e.VisualChildren.Count();
        }

        public static DependencyObject GetChild(DependencyObject reference, int childIndex)
        {
            return ((UIElement)reference).VisualChildren.ElementAt(childIndex);
        }

        public static IEnumerable<Popup> GetOpenPopups() { return Popup.Open.ToArray(); }
    }
}

namespace System.Windows.Media.Imaging
{
    public abstract class BitmapSource : ImageSource
    {
        public int PixelWidth { get; private set; }
        public int PixelHeight { get; private set; }

        // Reads the image (System.Drawing, libgdiplus under Mono) for its pixel size; an unreadable image throws.
        public void SetSource(Stream streamSource)
        {
            using (var image = System.Drawing.Image.FromStream(streamSource))
            {
                PixelWidth = image.Width;
                PixelHeight = image.Height;
            }
        }
    }

    public sealed class BitmapImage : BitmapSource { }
}
