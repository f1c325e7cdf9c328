// Stand-in for the Silverlight runtime's types: UIElement and FrameworkElement (System.Windows).
// No rendering: a visual tree with parent links, a simple measure/arrange pass, Loaded, input events.
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace System.Windows
{
    public abstract class UIElement : DependencyObject
    {
        public static readonly DependencyProperty OpacityProperty = DependencyProperty.Register("Opacity", typeof(double), typeof(UIElement), new PropertyMetadata(1.0));
        public static readonly DependencyProperty VisibilityProperty = DependencyProperty.Register("Visibility", typeof(Visibility), typeof(UIElement), new PropertyMetadata(Visibility.Visible));

        internal UIElement VisualParent;
        internal bool IsLive;
        bool measured;

        public double Opacity { get => (double)GetValue(OpacityProperty); set => SetValue(OpacityProperty, value); }
        public Visibility Visibility { get => (Visibility)GetValue(VisibilityProperty); set => SetValue(VisibilityProperty, value); }
        public Transform RenderTransform { get; set; }
        public Point RenderTransformOrigin { get; set; }
        public Geometry Clip { get; set; }

        public event MouseEventHandler MouseEnter;
        public event KeyEventHandler KeyDown;

        internal virtual IEnumerable<UIElement> VisualChildren => Enumerable.Empty<UIElement>();

        internal void AddVisualChild(UIElement child)
        {
            if (child.VisualParent != null) throw new InvalidOperationException("Element is already the child of another element.");
            child.VisualParent = this;
            if (IsLive) child.JoinLive();
        }

        // For single-child elements: swaps the old child for the new one.
        internal UIElement SetVisualChild(UIElement old, UIElement child)
        {
            if (old != null) RemoveVisualChild(old);
            if (child != null) AddVisualChild(child);
            return child;
        }

        internal static IEnumerable<UIElement> One(UIElement child) => child == null ? Enumerable.Empty<UIElement>() : new[] { child };

        internal void RemoveVisualChild(UIElement child)
        {
            if (child.VisualParent != this) return;
            child.VisualParent = null;
            child.LeaveLive();
        }

        // Joining the tree under the RootVisual (or an open Popup): templates are applied, then Loaded is raised.
        internal void JoinLive()
        {
            if (IsLive) return;
            IsLive = true;
            OnJoinLive();
            foreach (UIElement c in VisualChildren.ToList()) c.JoinLive();
            OnLoaded();
        }

        internal void LeaveLive()
        {
            if (!IsLive) return;
            IsLive = false;
            foreach (UIElement c in VisualChildren.ToList()) c.LeaveLive();
        }

        internal virtual void OnJoinLive() { }
        internal virtual void OnLoaded() { }
        internal virtual bool AcceptsInput => true;
        internal virtual void OnInput(string name, RoutedEventArgs e) { }

        // Input as the plug-in delivers it (see System.Windows.Interop.PluginHost): the virtual first, then the event.
        internal void RaiseInput(string name, RoutedEventArgs e)
        {
            if (!AcceptsInput) return;
            e.OriginalSource = this;
            OnInput(name, e);
            ((Delegate)typeof(UIElement).GetField(name, Reflection.BindingFlags.Instance | Reflection.BindingFlags.NonPublic)?.GetValue(this))?.DynamicInvoke(this, e);
        }

        public Size DesiredSize { get; private set; }
        public Size RenderSize { get; internal set; }

        public void Measure(Size availableSize)
        {
            measured = true;
            DesiredSize = Visibility == Visibility.Collapsed ? new Size() : MeasureCore(availableSize);
        }

        public void Arrange(Rect finalRect)
        {
            if (!measured) Measure(new Size(finalRect.Width, finalRect.Height));
            if (Visibility == Visibility.Collapsed) { RenderSize = new Size(); return; }
            ArrangeCore(finalRect);
        }

        // One measure and arrange pass over the whole tree this element is in, sized by the root's own size.
        public void UpdateLayout()
        {
            UIElement root = this;
            while (root.VisualParent != null) root = root.VisualParent;
            root.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
            root.Arrange(new Rect(0, 0, root.DesiredSize.Width, root.DesiredSize.Height));
        }

        internal virtual Size MeasureCore(Size availableSize) { return new Size(); }
        internal virtual void ArrangeCore(Rect finalRect) { RenderSize = new Size(finalRect.Width, finalRect.Height); }
    }

    public class FrameworkElement : UIElement
    {
        public static readonly DependencyProperty WidthProperty = DependencyProperty.Register("Width", typeof(double), typeof(FrameworkElement), new PropertyMetadata(double.NaN));
        public static readonly DependencyProperty HeightProperty = DependencyProperty.Register("Height", typeof(double), typeof(FrameworkElement), new PropertyMetadata(double.NaN));
        public static readonly DependencyProperty MarginProperty = DependencyProperty.Register("Margin", typeof(Thickness), typeof(FrameworkElement), null);

        // The names of the XAML this element was loaded from (LoadComponent root or template root).
        internal IDictionary<string, object> NameScope;

        public FrameworkElement() { Resources = new ResourceDictionary(); }

        public string Name { get; set; }
        public ResourceDictionary Resources { get; set; }
        public double Width { get => (double)GetValue(WidthProperty); set => SetValue(WidthProperty, value); }
        public double Height { get => (double)GetValue(HeightProperty); set => SetValue(HeightProperty, value); }
        public Thickness Margin { get => (Thickness)GetValue(MarginProperty); set => SetValue(MarginProperty, value); }
        public VerticalAlignment VerticalAlignment { get; set; }
        // The explicit (possibly animated) size, else the size of the last arrange.
        public double ActualWidth => double.IsNaN(Width) ? RenderSize.Width : Width;
        public double ActualHeight => double.IsNaN(Height) ? RenderSize.Height : Height;

        public event RoutedEventHandler Loaded;

        internal override void OnLoaded()
        {
            Loaded?.Invoke(this, new RoutedEventArgs { OriginalSource = this });
        }

        // Looks the name up in the name scope of the nearest XAML root at or above this element.
        public object FindName(string name)
        {
            for (UIElement e = this; e != null; e = e.VisualParent)
            {
                FrameworkElement fe = e as FrameworkElement;
                object found;
                if (fe != null && fe.NameScope != null) return fe.NameScope.TryGetValue(name, out found) ? found : null;
            }
            return null;
        }

        public virtual void OnApplyTemplate() { }

        protected virtual Size MeasureOverride(Size availableSize)
        {
            Size r = new Size();
            foreach (UIElement c in VisualChildren)
            {
                c.Measure(availableSize);
                r = new Size(Math.Max(r.Width, c.DesiredSize.Width), Math.Max(r.Height, c.DesiredSize.Height));
            }
            return r;
        }

        protected virtual Size ArrangeOverride(Size finalSize)
        {
            foreach (UIElement c in VisualChildren) c.Arrange(new Rect(0, 0, finalSize.Width, finalSize.Height));
            return finalSize;
        }

        internal override Size MeasureCore(Size available)
        {
            Thickness m = Margin;
            Size inner = new Size(Math.Max(0, available.Width - m.Left - m.Right), Math.Max(0, available.Height - m.Top - m.Bottom));
            if (!double.IsNaN(Width)) inner.Width = Width;
            if (!double.IsNaN(Height)) inner.Height = Height;
            Size s = MeasureOverride(inner);
            if (!double.IsNaN(Width)) s.Width = Width;
            if (!double.IsNaN(Height)) s.Height = Height;
            return new Size(s.Width + m.Left + m.Right, s.Height + m.Top + m.Bottom);
        }

        internal override void ArrangeCore(Rect r)
        {
            Thickness m = Margin;
            Size s = new Size(Math.Max(0, r.Width - m.Left - m.Right), Math.Max(0, r.Height - m.Top - m.Bottom));
            if (!double.IsNaN(Width)) s.Width = Width;
            if (!double.IsNaN(Height)) s.Height = Height;
            RenderSize = ArrangeOverride(s);
        }
    }

    [Markup.ContentProperty("States")]
    public sealed class VisualStateGroup : DependencyObject
    {
        public VisualStateGroup() { States = new List<VisualState>(); }
        public string Name { get; set; }
        public System.Collections.IList States { get; private set; }
        public VisualState CurrentState { get; private set; }

        internal void GoTo(VisualState state)
        {
            if (CurrentState == state) return;
            if (CurrentState != null && CurrentState.Storyboard != null) CurrentState.Storyboard.Stop();
            CurrentState = state;
            if (state.Storyboard != null) state.Storyboard.Begin();
        }
    }

    [Markup.ContentProperty("Storyboard")]
    public sealed class VisualState : DependencyObject
    {
        public string Name { get; set; }
        public Media.Animation.Storyboard Storyboard { get; set; }
    }

    public static class VisualStateManager
    {
        public static readonly DependencyProperty VisualStateGroupsProperty = DependencyProperty.RegisterAttached("VisualStateGroups", typeof(System.Collections.IList), typeof(VisualStateManager), null);

        public static System.Collections.IList GetVisualStateGroups(FrameworkElement obj)
        {
            var groups = (System.Collections.IList)obj.GetValue(VisualStateGroupsProperty);
            if (groups == null) obj.SetValue(VisualStateGroupsProperty, groups = new List<VisualStateGroup>());
            return groups;
        }

        // Looks the state up in the groups of the control's root element (its template root or content).
        // Transitions are not played: the state's storyboard, if any, begins at once.
        public static bool GoToState(Control control, string stateName, bool useTransitions)
        {
            FrameworkElement root = control.VisualChildren.FirstOrDefault() as FrameworkElement;
            if (root == null) return false;
            foreach (VisualStateGroup g in GetVisualStateGroups(root))
                foreach (VisualState s in g.States)
                    if (s.Name == stateName) { g.GoTo(s); return true; }
            return false;
        }
    }

    [Markup.ContentProperty("Setters")]
    public sealed class Style
    {
        public Style() { Setters = new List<Setter>(); }
        public Type TargetType { get; set; }
        public List<Setter> Setters { get; private set; }

        // Setters give values only to properties that hold none yet.
        internal void Apply(DependencyObject o)
        {
            foreach (Setter s in Setters)
            {
                var p = Markup.Xaml.Property(o.GetType(), s.Property);
                if (p.GetValue(o, null) == null) p.SetValue(o, Markup.Xaml.Convert(s.Value, p.PropertyType, null), null);
            }
        }

        static readonly Dictionary<System.Reflection.Assembly, ResourceDictionary> themes = new Dictionary<System.Reflection.Assembly, ResourceDictionary>();

        // Convention: the default style of a control is the Style with TargetType = its DefaultStyleKey
        // in the embedded resource "Themes/generic.xaml" of that type's assembly.
        internal static Style Default(Type key)
        {
            ResourceDictionary d;
            if (!themes.TryGetValue(key.Assembly, out d))
                themes[key.Assembly] = d = (ResourceDictionary)Markup.Xaml.Load(key.Assembly, "Themes/generic.xaml", false) ?? new ResourceDictionary();
            object style;
            return d.TryGetValue(key, out style) ? (Style)style : null;
        }
    }

    [Markup.ContentProperty("Value")]
    public sealed class Setter
    {
        public string Property { get; set; }
        public object Value { get; set; }
    }

    // Template content is kept as XAML and built anew by each LoadContent.
    public abstract class FrameworkTemplate : DependencyObject
    {
        internal System.Xml.XmlElement Xaml;
        internal System.Reflection.Assembly Assembly;
        public DependencyObject LoadContent() { return (DependencyObject)Markup.Xaml.BuildTemplate(this); }
    }

    public sealed class ControlTemplate : FrameworkTemplate { }
}
