// Stand-in for the Silverlight runtime's types: value types, enums and event data of System.Windows.
using System.Collections.Generic;

namespace System.Windows
{
    public enum Visibility { Visible, Collapsed }
    public enum VerticalAlignment { Top, Center, Bottom, Stretch }

    public struct Point
    {
        public Point(double x, double y) : this() { X = x; Y = y; }
        public double X { get; set; }
        public double Y { get; set; }
    }

    public struct Size
    {
        public Size(double width, double height) : this() { Width = width; Height = height; }
        public double Width { get; set; }
        public double Height { get; set; }
        public static Size Empty => new Size(double.NegativeInfinity, double.NegativeInfinity);
        public bool IsEmpty => Width < 0;
    }

    public struct Rect
    {
        public Rect(double x, double y, double width, double height) : this() { X = x; Y = y; Width = width; Height = height; }
        public Rect(Point location, Size size) : this(location.X, location.Y, size.Width, size.Height) { }
        public double X { get; set; }
        public double Y { get; set; }
        public double Width { get; set; }
        public double Height { get; set; }
    }

    public struct Thickness
    {
        public Thickness(double left, double top, double right, double bottom) : this() { Left = left; Top = top; Right = right; Bottom = bottom; }
        public double Left { get; set; }
        public double Top { get; set; }
        public double Right { get; set; }
        public double Bottom { get; set; }
    }

    public struct Duration
    {
        readonly TimeSpan? time;
        public Duration(TimeSpan timeSpan) { time = timeSpan; }
        public bool HasTimeSpan => time.HasValue;
        public TimeSpan TimeSpan => time.Value;
    }

    public enum GridUnitType { Auto, Pixel, Star }

    public struct GridLength
    {
        public GridLength(double value, GridUnitType type) : this() { Value = value; GridUnitType = type; }
        public static GridLength Auto => new GridLength(1, GridUnitType.Auto);
        public double Value { get; private set; }
        public GridUnitType GridUnitType { get; private set; }
    }

    public class RoutedEventArgs : EventArgs
    {
        public object OriginalSource { get; internal set; }
    }

    public delegate void RoutedEventHandler(object sender, RoutedEventArgs e);

    public sealed class SizeChangedEventArgs : RoutedEventArgs { }

    public sealed class StartupEventArgs : EventArgs
    {
        internal StartupEventArgs() { }
    }

    public delegate void StartupEventHandler(object sender, StartupEventArgs e);

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class TemplateVisualStateAttribute : Attribute
    {
        public string Name { get; set; }
        public string GroupName { get; set; }
    }

    public class ResourceDictionary : Dictionary<object, object> { }
}

namespace System.Windows.Markup
{
    // Names the property that a XAML element's child elements go to.
    [AttributeUsage(AttributeTargets.Class, Inherited = true)]
    public sealed class ContentPropertyAttribute : Attribute
    {
        public ContentPropertyAttribute(string name) { Name = name; }
        public string Name { get; private set; }
    }
}

namespace System.Windows.Input
{
    public class MouseEventArgs : RoutedEventArgs
    {
        internal Point Position;
        // No layout transforms here: the position is the one the host gave, relative to the element it targeted.
        public Point GetPosition(UIElement relativeTo) { return Position; }
    }

    public sealed class MouseButtonEventArgs : MouseEventArgs { }

    public sealed class KeyEventArgs : RoutedEventArgs { }

    public delegate void MouseEventHandler(object sender, MouseEventArgs e);
    public delegate void MouseButtonEventHandler(object sender, MouseButtonEventArgs e);
    public delegate void KeyEventHandler(object sender, KeyEventArgs e);
}
