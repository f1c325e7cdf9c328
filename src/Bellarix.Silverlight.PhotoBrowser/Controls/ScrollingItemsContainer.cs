/*
 * Lays the item containers out in a single horizontal row on a canvas and slides each one to its
 * slot. ArrangeChildren measures every child, then starts a one-second storyboard per child that
 * moves Canvas.Left to a running edge. That edge begins at HorizontalOffset and grows by each
 * child's width. It also sets Width to the row width and returns the row size. An attached flag
 * records which children have been placed once. A new child starts at the horizontal centre and
 * slides out, while older children slide from wherever they are.
 */
namespace Bellarix.Silverlight.PhotoBrowser.Controls
{
    using System.Windows;
    using System.Windows.Controls;
    using System.Linq;
    using System.Windows.Media.Animation;
    using System;

    public sealed class ScrollingItemsContainer : Canvas
    {
        /// <summary>
        /// Attached per child and false by default. It is set once the child gets its centred
        /// starting position, so later passes leave its start point to the animation already in
        /// place.
        /// </summary>
        public static readonly DependencyProperty InitializedProperty = DependencyProperty.RegisterAttached("IsInitialized", typeof(bool), typeof(ScrollingItemsContainer), new PropertyMetadata(false));

        public static readonly DependencyProperty HorizontalOffsetProperty =
            DependencyProperty.Register("HorizontalOffset", typeof(double), typeof(ScrollingItemsContainer),
            new PropertyMetadata(0.0, OnHorizontalOffsetChanged));
        public static readonly DependencyProperty ScrollableWidthProperty =
            DependencyProperty.Register("ScrollableWidth", typeof(double), typeof(ScrollingItemsContainer),
            new PropertyMetadata(0.0, OnScrollableWidthChanged));

        /// <summary>
        /// Guards ArrangeChildren against re-entry. A nested call skips all the work and returns a
        /// size of zero by zero.
        /// </summary>
        private bool childrenArrange = false;

        public ScrollingItemsContainer()
        {
        }

        void ScrollingItemsContainer_LayoutUpdated(object sender, EventArgs e)
        { }

        void ScrollingItemsContainer_SizeChanged(object sender, SizeChangedEventArgs e)
        { }

        private static void MarkToInitialized(DependencyObject target)
        {
            target.SetValue(InitializedProperty, true);
        }

        /// <summary>
        /// Any value that is not a bool counts as false, as does the default.
        /// </summary>
        public static bool IsInitializedElement(DependencyObject target)
        {
            var value = target.GetValue(InitializedProperty);
            if (value is bool)
                return (bool)value;
            else
                return false;
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
        }

        internal Size ArrangeChildren()
        {
            var totalWidth = 0.0;
            var maxHeight = 0.0;

            if (!this.childrenArrange)
            {
                try
                {
                    this.childrenArrange = true;
                    foreach (UIElement child in this.Children)
                    {
                        // An infinite available size lets each child report its natural width.
                        // Example: widths 100 and 150 give totalWidth 250, and left edges at
                        // offset and offset + 100.
                        child.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
                        totalWidth += child.DesiredSize.Width;
                        maxHeight = Math.Max(child.DesiredSize.Height, maxHeight);
                    }

                    var currentOffset = this.HorizontalOffset;

                    foreach (UIElement child in this.Children)
                    {
                        Canvas.SetTop(child, 0.0);
                        if (!IsInitializedElement(child))
                        {
                            // Only a first-time child starts here. Example: a canvas 400 wide and
                            // a child 100 wide give a left edge of 150, so the child is centred.
                            Canvas.SetLeft(child, (this.ActualWidth - child.DesiredSize.Width) / 2.0);
                            MarkToInitialized(child);
                        }
                        // A single spline key frame reaches the target at one second. Its control
                        // points ease the motion out as it nears the end.
                        DoubleAnimationUsingKeyFrames animation = new DoubleAnimationUsingKeyFrames();
                        animation.KeyFrames.Add(new SplineDoubleKeyFrame()
                        {
                            Value = currentOffset,
                            KeySpline = new KeySpline() { ControlPoint1 = new Point(0.5, 0.5), ControlPoint2 = new Point(0.5, 1.0) },
                            KeyTime = KeyTime.FromTimeSpan(TimeSpan.FromSeconds(1))
                        });
                        animation.Duration = new Duration(TimeSpan.FromSeconds(1));

                        Storyboard storyboard = new Storyboard();
                        storyboard.Children.Add(animation);
                        storyboard.Duration = animation.Duration;
                        Storyboard.SetTarget(animation, child);
                        Storyboard.SetTargetProperty(animation, new PropertyPath("(Canvas.Left)"));
                        storyboard.Begin();


                        currentOffset += child.DesiredSize.Width;
                    }

                    // Width tracks the row width and never goes below zero. An empty row gives a
                    // width of 0.
                    this.Width = Math.Max(0.0, totalWidth);
                }
                finally
                {
                    // This reset sits in finally so that an exception during measuring or
                    // animation setup does not leave every later call skipped.
                    this.childrenArrange = false;
                }
            }

            return new Size(totalWidth, maxHeight);
        }

        public double HorizontalOffset
        {
            get { return (double)GetValue(HorizontalOffsetProperty); }
            // The clamp to the range from 0 to ScrollableWidth applies only through this setter.
            // SetValue and animations on the property go around it.
            set { SetValue(HorizontalOffsetProperty, Math.Max(0.0, Math.Min(this.ScrollableWidth, value))); }
        }

        private static void OnHorizontalOffsetChanged(DependencyObject target, DependencyPropertyChangedEventArgs e)
        {
            var itemsContainer = target as ScrollingItemsContainer;
            if (target != null)
                itemsContainer.OnHorizontalOffsetChanged((double)e.OldValue, (double)e.NewValue);
        }

        private void OnHorizontalOffsetChanged(double oldValue, double newValue)
        {
        }

        public double ScrollableWidth
        {
            get { return (double)GetValue(ScrollableWidthProperty); }
            private set { SetValue(ScrollableWidthProperty, Math.Max(0.0, value)); }
        }

        private static void OnScrollableWidthChanged(DependencyObject target, DependencyPropertyChangedEventArgs e)
        {
            var itemsContainer = target as ScrollingItemsContainer;
            if (itemsContainer != null)
                itemsContainer.OnScrollableWidthChanged((double)e.OldValue, (double)e.NewValue);
        }

        /// <summary>
        /// Pulls the offset back when the scrollable range shrinks below it. Example: offset 300
        /// and a new width of 200 give offset 200.
        /// </summary>
        private void OnScrollableWidthChanged(double oldValue, double newValue)
        {
            if (this.HorizontalOffset > newValue)
            {
                this.HorizontalOffset = newValue;
            }
        }
    }
}
