// Stand-in for the Silverlight runtime's types: controls and panels (System.Windows.Controls, .Primitives, .Shapes).
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;

namespace System.Windows.Controls
{
    /// <summary>
    /// Expands each control's template on its first measure or when the control joins the live
    /// tree. Panels, borders and content controls keep their children as visual children, and items
    /// controls make a container for each item once their presenter has a panel. Input reaches
    /// Control's On handlers by name.
    /// </summary>
    public enum Orientation { Vertical, Horizontal }

    public class Control : FrameworkElement
    {
        bool templateApplied;
        UIElement templateRoot;

        public Control() { IsEnabled = true; }

        public ControlTemplate Template { get; set; }
        protected object DefaultStyleKey { get; set; }
        public bool IsEnabled { get; set; }

        internal override IEnumerable<UIElement> VisualChildren => One(templateRoot);

        // Applied once, when the control joins the live tree or is first measured (or when called).
        public bool ApplyTemplate()
        {
            if (templateApplied) return false;
            templateApplied = true;
            if (Template == null && DefaultStyleKey is Type)
            {
                Style style = Style.Default((Type)DefaultStyleKey);
                if (style != null) style.Apply(this);
            }
            if (Template != null)
            {
                templateRoot = (UIElement)Template.LoadContent();
                AddVisualChild(templateRoot);
            }
            OnApplyTemplate();
            if (templateRoot != null) OnTemplateApplied(templateRoot);
            return true;
        }

        internal virtual void OnTemplateApplied(UIElement root) { }

        internal override void OnJoinLive() { ApplyTemplate(); }

        internal override Size MeasureCore(Size availableSize)
        {
            ApplyTemplate();
            return base.MeasureCore(availableSize);
        }

        internal override bool AcceptsInput => IsEnabled;

        // Calls the virtual On<name> where Control has one (virtual dispatch through reflection).
        internal override void OnInput(string name, RoutedEventArgs e) =>
            typeof(Control).GetMethod("On" + name, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)?.Invoke(this, new object[] { e });

        /// <summary>
        /// Control here has only these four handlers. Silverlight's Control also has OnKeyDown,
        /// OnGotFocus and others, so input under those names, such as PluginHost's KeyDown, finds
        /// no method here and is dropped.
        /// </summary>
        protected virtual void OnMouseMove(MouseEventArgs e) { }
        protected virtual void OnMouseEnter(MouseEventArgs e) { }
        protected virtual void OnMouseLeave(MouseEventArgs e) { }
        protected virtual void OnMouseLeftButtonUp(MouseButtonEventArgs e) { }
    }

    [Markup.ContentProperty("Content")]
    public class ContentControl : Control
    {
        object content;

        // A UIElement content is the visual child itself (no ContentPresenter in between).
        public object Content
        {
            get => content;
            set
            {
                SetVisualChild(content as UIElement, value as UIElement);
                content = value;
            }
        }

        internal override IEnumerable<UIElement> VisualChildren => base.VisualChildren.Any() ? base.VisualChildren : One(content as UIElement);
    }

    [Markup.ContentProperty("Content")]
    public class UserControl : Control
    {
        UIElement content;

        public UIElement Content { get => content; set => content = SetVisualChild(content, value); }

        internal override IEnumerable<UIElement> VisualChildren => One(content);
    }

    public sealed class UIElementCollection : Collection<UIElement>
    {
        readonly UIElement owner;
        internal UIElementCollection(UIElement owner) { this.owner = owner; }

        protected override void InsertItem(int index, UIElement item)
        {
            if (item.VisualParent != null) throw new InvalidOperationException("Element is already the child of another element.");
            base.InsertItem(index, item);
            owner.AddVisualChild(item);
        }

        protected override void RemoveItem(int index)
        {
            UIElement item = this[index];
            base.RemoveItem(index);
            owner.RemoveVisualChild(item);
        }

        protected override void ClearItems()
        {
            while (Count > 0) RemoveItem(Count - 1);
        }
    }

    [Markup.ContentProperty("Children")]
    public abstract class Panel : FrameworkElement
    {
        protected Panel() { Children = new UIElementCollection(this); }
        public UIElementCollection Children { get; private set; }
        public Brush Background { get; set; }
        internal override IEnumerable<UIElement> VisualChildren => Children;
    }

    public sealed class ColumnDefinition : DependencyObject
    {
        public GridLength Width { get; set; }
    }

    // Children overlap in the layout pass: columns are recorded, not laid out.
    public class Grid : Panel
    {
        public static readonly DependencyProperty ColumnProperty = DependencyProperty.RegisterAttached("Column", typeof(int), typeof(Grid), null);

        public Grid() { ColumnDefinitions = new List<ColumnDefinition>(); }
        public List<ColumnDefinition> ColumnDefinitions { get; private set; }
        public static void SetColumn(FrameworkElement element, int value) { element.SetValue(ColumnProperty, value); }
    }

    // Lays its children out like the other panels here (overlapping); Orientation is recorded.
    public class StackPanel : Panel
    {
        public Orientation Orientation { get; set; }
    }

    public class Canvas : Panel
    {
        public static readonly DependencyProperty LeftProperty = DependencyProperty.RegisterAttached("Left", typeof(double), typeof(Canvas), null);
        public static readonly DependencyProperty TopProperty = DependencyProperty.RegisterAttached("Top", typeof(double), typeof(Canvas), null);
        public static readonly DependencyProperty ZIndexProperty = DependencyProperty.RegisterAttached("ZIndex", typeof(int), typeof(Canvas), null);

        public static double GetLeft(UIElement element) { return (double)element.GetValue(LeftProperty); }
        public static void SetLeft(UIElement element, double length) { element.SetValue(LeftProperty, length); }
        public static double GetTop(UIElement element) { return (double)element.GetValue(TopProperty); }
        public static void SetTop(UIElement element, double length) { element.SetValue(TopProperty, length); }
        public static int GetZIndex(UIElement element) { return (int)element.GetValue(ZIndexProperty); }
        public static void SetZIndex(UIElement element, int value) { element.SetValue(ZIndexProperty, value); }

        protected override Size MeasureOverride(Size availableSize)
        {
            foreach (UIElement c in Children) c.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
            return new Size();
        }

        protected override Size ArrangeOverride(Size finalSize)
        {
            foreach (UIElement c in Children) c.Arrange(new Rect(GetLeft(c), GetTop(c), c.DesiredSize.Width, c.DesiredSize.Height));
            return finalSize;
        }
    }

    [Markup.ContentProperty("Child")]
    public sealed class Border : FrameworkElement
    {
        UIElement child;

        public UIElement Child { get => child; set => child = SetVisualChild(child, value); }

        internal override IEnumerable<UIElement> VisualChildren => One(child);
    }

    public class Button : ButtonBase { }

    public class TextBox : Control
    {
        public TextBox() { Text = string.Empty; }
        public string Text { get; set; }
    }

    public sealed class TextBlock : FrameworkElement
    {
        public TextBlock() { Text = string.Empty; }
        public string Text { get; set; }
    }

    public sealed class Image : FrameworkElement
    {
        public ImageSource Source { get; set; }
    }

    public sealed class ItemsPanelTemplate : FrameworkTemplate { }

    // Holds the items panel inside an ItemsControl's template.
    public sealed class ItemsPresenter : FrameworkElement
    {
        internal Panel Panel;
        internal override IEnumerable<UIElement> VisualChildren => One(Panel);
    }

    public sealed class ItemCollection : Collection<object>
    {
        readonly ItemsControl owner;
        internal ItemCollection(ItemsControl owner) { this.owner = owner; }

        /// <summary>
        /// Only insertion is passed on to the ItemsControl. Removing, replacing or clearing items
        /// leaves the generated containers in place and calls no OnItemsChanged, unlike
        /// Silverlight, which reports Remove, Replace and Reset as well.
        /// </summary>
        protected override void InsertItem(int index, object item)
        {
            base.InsertItem(index, item);
            owner.ItemsChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, item, index));
        }
    }

    // Containers are made once the template's ItemsPresenter has its panel: each is added to the panel,
    // then prepared. A UIElement item is its own container.
    [Markup.ContentProperty("Items")]
    public class ItemsControl : Control
    {
        Panel host;

        public ItemsControl() { Items = new ItemCollection(this); }
        public ItemCollection Items { get; private set; }
        public ItemsPanelTemplate ItemsPanel { get; set; }

        protected virtual void OnItemsChanged(NotifyCollectionChangedEventArgs e) { }
        protected virtual DependencyObject GetContainerForItemOverride() { return new ContentControl(); }
        protected virtual bool IsItemItsOwnContainerOverride(object item) { return item is UIElement; }

        protected virtual void PrepareContainerForItemOverride(DependencyObject element, object item)
        {
            ContentControl c = element as ContentControl;
            if (c != null && element != item) c.Content = item;
        }

        internal override void OnTemplateApplied(UIElement root)
        {
            ItemsPresenter p = Find(root);
            if (p == null) return;
            host = ItemsPanel == null ? new StackPanel() : (Panel)ItemsPanel.LoadContent();
            p.Panel = host;
            p.AddVisualChild(host);
            for (int i = 0; i < Items.Count; i++) Generate(i);
        }

        static ItemsPresenter Find(UIElement e)
        {
            return e as ItemsPresenter ?? e.VisualChildren.Select(Find).FirstOrDefault(p => p != null);
        }

        void Generate(int index)
        {
            object item = Items[index];
            UIElement container = IsItemItsOwnContainerOverride(item) ? (UIElement)item : (UIElement)GetContainerForItemOverride();
            host.Children.Insert(index, container);
            PrepareContainerForItemOverride(container, item);
        }

        internal void ItemsChanged(NotifyCollectionChangedEventArgs e)
        {
            if (host != null) Generate(e.NewStartingIndex);
            OnItemsChanged(e);
        }
    }

    // The host answers the dialog (OpenFileDialog.Answer) as the user would: no answer or no files is a cancel.
    public sealed class OpenFileDialog
    {
        public static Func<OpenFileDialog, IEnumerable<FileInfo>> Answer;

        public string Filter { get; set; }
        public bool Multiselect { get; set; }
        public IEnumerable<FileInfo> Files { get; private set; }

        /// <summary>
        /// There is no check that the call comes from a user-initiated event. Silverlight throws a
        /// SecurityException when ShowDialog is called outside one.
        /// </summary>
        public bool? ShowDialog()
        {
            FileInfo[] chosen = Answer == null ? null : (Answer(this) ?? Enumerable.Empty<FileInfo>()).ToArray();
            if (chosen == null || chosen.Length == 0) return false;
            Files = Multiselect ? chosen : chosen.Take(1).ToArray();
            return true;
        }
    }
}

namespace System.Windows.Controls.Primitives
{
    public class ButtonBase : ContentControl
    {
        public event RoutedEventHandler Click;

        /// <summary>
        /// Click is raised on the button-up alone. Silverlight's ButtonBase, in its default
        /// ClickMode, raises it only when the left button was also pressed on the button first.
        /// </summary>
        protected override void OnMouseLeftButtonUp(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonUp(e);
            OnClick();
        }

        protected virtual void OnClick()
        {
            Click?.Invoke(this, new RoutedEventArgs { OriginalSource = this });
        }
    }

    // An open popup is a root of the live tree of its own; VisualTreeHelper.GetOpenPopups lists them.
    [Markup.ContentProperty("Child")]
    public sealed class Popup : FrameworkElement
    {
        internal static readonly List<Popup> Open = new List<Popup>();
        UIElement child;
        bool isOpen;

        public UIElement Child { get => child; set => child = SetVisualChild(child, value); }

        public bool IsOpen
        {
            get => isOpen;
            set
            {
                if (isOpen == value) return;
                isOpen = value;
                if (value) { Open.Add(this); JoinLive(); }
                else { Open.Remove(this); LeaveLive(); }
            }
        }

        internal override IEnumerable<UIElement> VisualChildren => One(child);
    }
}

namespace System.Windows.Shapes
{
    public abstract class Shape : FrameworkElement
    {
        public Brush Fill { get; set; }
    }

    public sealed class Rectangle : Shape { }

    public sealed class Path : Shape { }
}
