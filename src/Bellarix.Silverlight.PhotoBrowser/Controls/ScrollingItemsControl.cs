/*
 * Shows items in a horizontal strip that scrolls when the mouse rests near either side. Items are
 * wrapped in ScrollingItemContainer and hosted in a ScrollingItemsContainer panel. The panel is
 * found as the visual parent of the first prepared container, and it is re-arranged whenever
 * containers are prepared or items change. Scrolling does not move the panel: HorizontalOffset
 * drives the X of a TranslateTransform on the template's first visual child. UpdateChildControls
 * sizes that root to the row width plus padding, clips it to the control and derives
 * ScrollableWidth. Mouse movement in the edge zones starts storyboards on HorizontalOffset, and
 * leaving the control lets the last motion coast to a stop.
 */
namespace Bellarix.Silverlight.PhotoBrowser.Controls
{
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media;
    using System.Linq;
    using System.Windows.Media.Animation;
    using System;
    using System.Windows.Input;
    using System.Collections.Specialized;
    using System.Diagnostics;

    public sealed class ScrollingItemsControl : ItemsControl
    {
        public static readonly DependencyProperty ItemsPanelPaddingProperty =
            DependencyProperty.Register("ItemsPanelPadding",
            typeof(double), typeof(ScrollingItemsControl), new PropertyMetadata(0.0d, OnItemsPanelPaddingChanged));

        public static readonly DependencyProperty ClipToBoundsProperty =
            DependencyProperty.Register("ClipToBounds", typeof(bool), typeof(ScrollingItemsControl),
            new PropertyMetadata(true, OnClipToBoundsChanged));

        public static readonly DependencyProperty HorizontalOffsetProperty =
            DependencyProperty.Register("HorizontalOffset", typeof(double), typeof(ScrollingItemsControl),
            new PropertyMetadata(0.0, OnHorizontalOffsetChanged));
        public static readonly DependencyProperty ScrollableWidthProperty =
            DependencyProperty.Register("ScrollableWidth", typeof(double), typeof(ScrollingItemsControl),
            new PropertyMetadata(0.0, OnScrollableWidthChanged));

        /// <summary>
        /// The fraction of the control width on each side that reacts to the mouse. At 0.25, a
        /// control 800 wide has edge zones from 0 to 200 and from 600 to 800.
        /// </summary>
        private const double ACTIVE_MARGINS_INPERCENTS = 0.25;
        /// <summary>
        /// Sets the base speed in pixels per second for scrolling to the end. It also sets the
        /// distance of the coast after the mouse leaves: 1000 times the speed factor, halved.
        /// </summary>
        private const double ROLLINGSPEED = 1000;

        private ScrollingItemsContainer itemsContainer = null;
        /// <summary>
        /// Holds the row size last returned by the panel. It stays Size.Empty until the first
        /// ArrangeChildren, and UpdateChildControls then falls back to the control's own size.
        /// </summary>
        private Size lastTotalSize = Size.Empty;

        private TranslateTransform translateTransform = null;

        /// <summary>
        /// Holds the speed factor of the last edge scroll, which OnMouseLeave uses to coast. It is
        /// reset to 0 when that scroll completes, when the mouse is in the middle, or after a coast
        /// starts.
        /// </summary>
        private double lastSpeedFactor = 0.0;
        /// <summary>
        /// Holds the storyboard still running on HorizontalOffset, so that the next scroll can stop
        /// it and keep the current position.
        /// </summary>
        private Storyboard lastAnimation = null;

        public ScrollingItemsControl()
        {
            this.DefaultStyleKey = typeof(ScrollingItemsControl);
        }

        protected override void OnItemsChanged(NotifyCollectionChangedEventArgs e)
        {
            base.OnItemsChanged(e);

            if (this.itemsContainer != null)
            {
                var totalSize = this.itemsContainer.ArrangeChildren();
                this.lastTotalSize = totalSize;
                this.UpdateChildControls(new Size(base.ActualWidth, base.ActualHeight), totalSize);
            }
        }

        protected override DependencyObject GetContainerForItemOverride()
        {
            return new ScrollingItemContainer();
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            EnsureTransform();
        }

        protected override Size MeasureOverride(Size availableSize)
        {
            // Both measure and arrange run UpdateChildControls with the stored row size, so the
            // layout root follows any change in the control's size.
            UpdateChildControls(availableSize, this.lastTotalSize);
            return base.MeasureOverride(availableSize);
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);

            var position = e.GetPosition(this);
            if (position.X >= 0 && position.X <= base.ActualWidth)
            {
                // The left zone gives a factor from -1 at the outer edge to 0 at the inner one.
                // Example: width 800 and X = 50 give -1 + 50 / 200 = -0.75.
                if (position.X <= base.ActualWidth * ACTIVE_MARGINS_INPERCENTS)
                {
                    // rolling back
                    double speedFactor = -1 + (position.X / (ACTIVE_MARGINS_INPERCENTS * base.ActualWidth));
                    this.AnimatedScroll(speedFactor, true);
                }
                else if (position.X >= (base.ActualWidth - base.ActualWidth * ACTIVE_MARGINS_INPERCENTS))
                {
                    // The right zone gives a factor from 0 at the inner edge to 1 at the outer
                    // one. Example: width 800 and X = 750 give 150 / 200 = 0.75.
                    var realDistance = position.X - (base.ActualWidth - (base.ActualWidth * ACTIVE_MARGINS_INPERCENTS));
                    var speedFactor = realDistance / (ACTIVE_MARGINS_INPERCENTS * base.ActualWidth);

                    AnimatedScroll(speedFactor, true);
                }
                else
                {
                    // In the middle band, scrolling halts where it is and no coast follows a later
                    // mouse leave.
                    StopLastAnimation();
                    lastSpeedFactor = 0.0;
                }
            }
        }

        protected override void OnMouseLeave(MouseEventArgs e)
        {
            base.OnMouseLeave(e);
            // Coasts with the last edge speed. A factor of 0 makes AnimatedScroll return without
            // starting anything.
            AnimatedScroll(lastSpeedFactor, false);
        }

        protected override void PrepareContainerForItemOverride(
            DependencyObject element, object item)
        {
            base.PrepareContainerForItemOverride(element, item);

            // The panel is looked up only once, from the visual parent of a prepared container.
            // Until one is found, no arranging happens.
            if (this.itemsContainer == null)
                this.itemsContainer = VisualTreeHelper.GetParent(element) as ScrollingItemsContainer;

            if (this.itemsContainer != null)
            {
                // Each prepared container re-arranges the whole row, restarting the slide
                // animations of every child.
                var totalSize = this.itemsContainer.ArrangeChildren();
                this.lastTotalSize = totalSize;
                this.UpdateChildControls(new Size(base.ActualWidth, base.ActualHeight), totalSize);
            }

            var container = element as ScrollingItemContainer;
            if (container != null)
                container.MouseEnter += new MouseEventHandler(container_MouseEnter);
        }

        void container_MouseEnter(object sender, MouseEventArgs e)
        {
            ((ScrollingItemContainer)sender).BringToFront();
        }

        public FrameworkElement LayoutRoot
        {
            get
            {
                // This is the template's root element, and it is the element that is sized,
                // clipped and translated. It is null before the template is applied.
                if (VisualTreeHelper.GetChildrenCount(this) > 0)
                    return VisualTreeHelper.GetChild(this, 0) as FrameworkElement;
                else
                    return null;
            }
        }

        public double ItemsPanelPadding
        {
            get { return (double)GetValue(ItemsPanelPaddingProperty); }
            set { SetValue(ItemsPanelPaddingProperty, value); }
        }

        static void OnItemsPanelPaddingChanged(System.Windows.DependencyObject target, System.Windows.DependencyPropertyChangedEventArgs e)
        {
            var ctrl = target as ScrollingItemsControl;
            if (ctrl != null)
                ctrl.UpdateChildControls(new Size(ctrl.ActualWidth, ctrl.ActualHeight), ctrl.lastTotalSize);
        }

        private void UpdateChildControls(Size controlSize, Size containerSize)
        {
            var layoutRoot = LayoutRoot;
            if (layoutRoot != null)
            {
                // Example: a control 800 by 200, a row 1500 by 150 and padding 10 give a root 1520
                // wide and 150 high.
                layoutRoot.Width = containerSize.IsEmpty ? controlSize.Width : containerSize.Width + (ItemsPanelPadding * 2.0);
                layoutRoot.Height = containerSize.IsEmpty ? controlSize.Height : containerSize.Height;

                // A negative right margin lets the root extend past the control. In the example it
                // is min(0, 800 - 1520) = -720. If the row fits, the margin is 0.
                var horizontalMargin = Math.Min(0.0, controlSize.Width - (containerSize.Width + (ItemsPanelPadding * 2.0)));
                // When the row is taller than the control, equal negative top and bottom margins
                // centre the overflow. A shorter row gives 0.
                var verticalMargin = Math.Min(0.0, (controlSize.Height - containerSize.Height) / 2.0);
                layoutRoot.Margin = new Thickness(0.0d, verticalMargin, horizontalMargin, verticalMargin);

                if (ClipToBounds)
                {
                    var clipRect = new RectangleGeometry();
                    // The clip rectangle covers the control's own bounds, so the overflowing part
                    // of the root is hidden.
                    clipRect.Rect = new Rect(new Point(), new Size(controlSize.Width, controlSize.Height));
                    base.Clip = clipRect;
                }
                else
                    base.Clip = null;

                this.EnsureTransform();

                // This is the overflow width, 1520 - 800 = 720 in the example. With an empty row
                // size, the negative-infinite width gives 0.
                ScrollableWidth =
                    Math.Max(0.0,
                        containerSize.Width + (ItemsPanelPadding * 2.0) - controlSize.Width);
            }
        }

        public bool ClipToBounds
        {
            get { return (bool)GetValue(ClipToBoundsProperty); }
            set { SetValue(ClipToBoundsProperty, value); }
        }

        private static void OnClipToBoundsChanged(System.Windows.DependencyObject target, System.Windows.DependencyPropertyChangedEventArgs e)
        {
            var element = target as ScrollingItemsControl;
            if (element != null)
            {
                // Turning clipping on rebuilds the clip through UpdateChildControls. Turning it
                // off only removes the clip.
                if ((bool)e.NewValue)
                    element.UpdateChildControls(new Size(element.ActualWidth, element.ActualHeight), element.lastTotalSize);
                else
                    element.Clip = null;
            }
        }

        protected override Size ArrangeOverride(Size finalSize)
        {
            this.UpdateChildControls(finalSize, this.lastTotalSize);

            return base.ArrangeOverride(finalSize);
        }

        private void EnsureTransform()
        {
            var layoutRoot = this.LayoutRoot;
            if (this.LayoutRoot != null)
            {
                // An existing TransformGroup is reused. Any other kind of RenderTransform is
                // replaced by a new group.
                var transform = layoutRoot.RenderTransform as TransformGroup;
                if (transform == null)
                    transform = new TransformGroup();

                // Adopts a TranslateTransform already in the group, so that repeated calls do not
                // keep adding new ones.
                for (int i = 0; i < transform.Children.Count; i++)
                    if (transform.Children[i] is TranslateTransform)
                        this.translateTransform = transform.Children[i] as TranslateTransform;

                if (this.translateTransform == null)
                {
                    this.translateTransform = new TranslateTransform();
                    transform.Children.Add(this.translateTransform);
                }

                if (layoutRoot.RenderTransform != transform)
                    layoutRoot.RenderTransform = transform;
                layoutRoot.RenderTransformOrigin = new Point(0.5, 0.5);

                // Reapplies the current offset to the translate, so a new or reused transform
                // matches a scroll done before it existed.
                if (this.HorizontalOffset > 0.0)
                    this.translateTransform.X = -HorizontalOffset;
            }
        }

        public double HorizontalOffset
        {
            get { return (double)GetValue(HorizontalOffsetProperty); }
            // Storyboards in AnimatedScroll animate the property itself and bypass this clamp, so
            // their targets are clamped before the storyboard starts.
            set { SetValue(HorizontalOffsetProperty, Math.Max(0.0, Math.Min(this.ScrollableWidth, value))); }
        }

        private static void OnHorizontalOffsetChanged(System.Windows.DependencyObject target, System.Windows.DependencyPropertyChangedEventArgs e)
        {
            var control = target as ScrollingItemsControl;
            if (target != null)
                control.OnHorizontalOffsetChanged((double)e.OldValue, (double)e.NewValue);
        }

        private void OnHorizontalOffsetChanged(double oldValue, double newValue)
        {
            Debug.WriteLine(newValue);
            if (translateTransform != null)
            {
                // A positive offset shifts the content left by the same amount, bringing its later
                // part into view.
                translateTransform.X = -newValue;
            }
        }

        public double ScrollableWidth
        {
            get { return (double)GetValue(ScrollableWidthProperty); }
            private set { SetValue(ScrollableWidthProperty, Math.Max(0.0, value)); }
        }

        private static void OnScrollableWidthChanged(System.Windows.DependencyObject target, System.Windows.DependencyPropertyChangedEventArgs e)
        {
            var control = target as ScrollingItemsControl;
            if (control != null)
                control.OnScrollableWidthChanged((double)e.OldValue, (double)e.NewValue);
        }

        private void OnScrollableWidthChanged(double oldValue, double newValue)
        {
            // Keeps the offset inside the new range. Example: offset 720 and a range shrinking to
            // 500 give offset 500.
            if (this.HorizontalOffset > newValue)
            {
                this.HorizontalOffset = newValue;
            }
        }

        private void StopLastAnimation()
        {
            if (this.lastAnimation != null)
            {
                // Stopping a storyboard returns the property to its value from before the
                // animation. The animated value is read first and written back afterward, so the
                // strip stays where it is.
                var currentOffset = this.HorizontalOffset;
                this.lastAnimation.Stop();
                this.HorizontalOffset = currentOffset;
            }
            this.lastAnimation = null;
        }

        private void AnimatedScroll(double speedFactor, bool rollToEnd)
        {
            // A zero factor only clears lastSpeedFactor, and any storyboard already running keeps
            // going.
            if (speedFactor == 0)
            {
                lastSpeedFactor = 0.0;
                return;
            }

            StopLastAnimation();

            double moveTo, distance, time;
            Storyboard storyboard;
            DoubleAnimationUsingKeyFrames animation;
            if (rollToEnd)
            {
                lastSpeedFactor = speedFactor;

                // A negative factor heads for offset 0 and a positive one for ScrollableWidth. The
                // distance is whatever is left to travel in that direction.
                moveTo = speedFactor < 0.0 ? 0.0 : this.ScrollableWidth;
                if (moveTo == 0)
                    distance = this.HorizontalOffset;
                else
                    distance = this.ScrollableWidth - this.HorizontalOffset;
                // The two ROLLINGSPEED terms cancel, so the time in milliseconds is distance
                // divided by the absolute factor. Example: ScrollableWidth 1000, offset 400 and
                // factor 0.75 give 600 / 0.75 = 800 ms.
                time = distance / Math.Abs(speedFactor) / ROLLINGSPEED * ROLLINGSPEED;

                animation = new DoubleAnimationUsingKeyFrames();
                animation.KeyFrames.Add(new SplineDoubleKeyFrame()
                {
                    KeyTime = KeyTime.FromTimeSpan(TimeSpan.FromMilliseconds(time)),
                    KeySpline = new KeySpline() { ControlPoint1 = new Point(0.5, 0.5), ControlPoint2 = new Point(0.5, 1.0) },
                    Value = moveTo

                });
                animation.Duration = new Duration(TimeSpan.FromMilliseconds(time));

                storyboard = new Storyboard();
                storyboard.Children.Add(animation);
                Storyboard.SetTarget(animation, this);
                Storyboard.SetTargetProperty(animation, new PropertyPath(ScrollingItemsControl.HorizontalOffsetProperty));

                // Once the end is reached, a later mouse leave finds a factor of 0 and does not
                // coast.
                storyboard.Completed += (s, e) =>
                {
                    lastSpeedFactor = 0.0;
                };

                this.lastAnimation = storyboard;
                storyboard.Begin();
            }
            else
            {
                lastSpeedFactor = 0.0;

                // The coast covers half of ROLLINGSPEED times the factor, capped by the room left
                // in that direction. Example: factor 0.5 gives 250 px, but with offset 100 and
                // factor -0.5 it is cut to 100.
                distance = Math.Abs(ROLLINGSPEED * speedFactor) / 2.0;
                if (speedFactor < 0.0 && this.HorizontalOffset < distance)
                    distance = this.HorizontalOffset;
                else if (speedFactor > 0.0 && (this.ScrollableWidth - this.HorizontalOffset) < distance)
                    distance = this.ScrollableWidth - this.HorizontalOffset;

                moveTo = this.HorizontalOffset + (speedFactor < 0.0 ? -distance : distance);
                moveTo = Math.Max(0.0, Math.Min(this.ScrollableWidth, moveTo));

                // The time comes to distance divided by (1000 times the absolute factor), in
                // seconds. Example: 250 px at 0.5 takes 500 ms, and 100 px at 0.5 takes 200 ms.
                time = distance / (ROLLINGSPEED * Math.Abs(speedFactor)) * ROLLINGSPEED;

                animation = new DoubleAnimationUsingKeyFrames();
                animation.KeyFrames.Add(new SplineDoubleKeyFrame()
                {
                    KeyTime = KeyTime.FromTimeSpan(TimeSpan.FromMilliseconds(time)),
                    KeySpline = new KeySpline() { ControlPoint1 = new Point(0.5, 0.5), ControlPoint2 = new Point(0.5, 1.0) },
                    Value = moveTo
                });
                animation.Duration = new Duration(TimeSpan.FromMilliseconds(time));

                storyboard = new Storyboard();
                storyboard.Children.Add(animation);
                Storyboard.SetTarget(animation, this);
                Storyboard.SetTargetProperty(animation, new PropertyPath(ScrollingItemsControl.HorizontalOffsetProperty));
                storyboard.Begin();

                this.lastAnimation = storyboard;
            }
        }
    }
}
