/*
 * Draws a progress bar whose indicator height tracks where Value sits between MinValue and
 * MaxValue. The setters clamp their input and replace NaN. A change to Value, MinValue or
 * MaxValue, and every arrange pass, leads to UpdateProgress. UpdateProgress recomputes the ratio,
 * starts or stops the glow animation, and animates the indicator's height over 300 ms from its
 * current height. A running height animation is frozen at its current height before a new one
 * replaces it, so rapid updates continue smoothly instead of jumping.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
namespace Bellarix.Silverlight.PhotoBrowser {
    /// <summary>
    /// Represents an UploadProgressBar whose progress value can change over time. The value is set through
    /// the Value property and kept between MinValue and MaxValue
    /// </summary>
    public partial class UploadProgressBar : UserControl {
        public static readonly DependencyProperty ValueProperty = DependencyProperty.Register("Value", typeof(double), typeof(UploadProgressBar), new PropertyMetadata(0.0, new PropertyChangedCallback(OnValueChanged)));
        public double Value {
            get {
                return (double)GetValue(ValueProperty);
            }
            set {
                // NaN becomes 0, and other values are clamped into the range: with MinValue 0 and
                // MaxValue 1, setting 1.5 stores 1 and setting -0.2 stores 0.
                SetValue(ValueProperty, double.IsNaN(value) ? 0 : Math.Min(MaxValue, Math.Max(MinValue, value)));
            }
        }
        private static void OnValueChanged(DependencyObject target, DependencyPropertyChangedEventArgs e) {
            UploadProgressBar element = target as UploadProgressBar;
            if (element != null) 
                element.UpdateProgress();
        }
        /// <summary>
        /// Remembers whether GlowingAnimation is running, so Begin and Stop are called only when
        /// that state flips.
        /// </summary>
        private bool glowingAnimationPlaying = false;
        private Storyboard heightAnimationStoryboard = null;

        public static readonly DependencyProperty MinValueProperty = DependencyProperty.Register("MinValue", typeof(double), typeof(UploadProgressBar), new PropertyMetadata(0.0, new PropertyChangedCallback(OnLimiterPropertyChanged)));
        public double MinValue {
            get {
                return (double)GetValue(MinValueProperty);
            }
            set {
                SetValue(MinValueProperty, double.IsNaN(value) ? 0 : Math.Min(value, MaxValue));
            }
        }

        public static readonly DependencyProperty MaxValueProperty = DependencyProperty.Register("MaxValue", typeof(double), typeof(UploadProgressBar), new PropertyMetadata(1.0, new PropertyChangedCallback(OnLimiterPropertyChanged)));
        public double MaxValue {
            get {
                return (double)GetValue(MaxValueProperty);
            }
            set {
                SetValue(MaxValueProperty, double.IsNaN(value) ? 1 : Math.Max(value, MinValue));
            }
        }
        private static void OnLimiterPropertyChanged(DependencyObject target, DependencyPropertyChangedEventArgs e) {
            UploadProgressBar element = target as UploadProgressBar;
            if (element != null) {
                // When a new limit passes the current Value, Value is pulled onto the limit, and
                // its own change callback redraws the bar. Otherwise the ratio still changed, so
                // the bar is redrawn directly. For example, Value 0.8 with MaxValue set to 0.5
                // gives Value 0.5.
                if (e.Property == MaxValueProperty) {
                    if (element.Value > (double)e.NewValue) 
                        element.Value = (double)e.NewValue; 
                    else 
                        element.UpdateProgress();
                } else if (e.Property == MinValueProperty) {
                    if (element.Value < (double)e.NewValue) 
                        element.Value = (double)e.NewValue; 
                    else 
                        element.UpdateProgress();
                }
            }
        }
        public UploadProgressBar() {
            // Required to initialize variables
            InitializeComponent();
        }
        protected override Size ArrangeOverride(Size finalSize) {
            Size result = base.ArrangeOverride(finalSize);
            // Layout can change LayoutRoot.ActualHeight, so the target height is recomputed on
            // each arrange.
            UpdateProgress();

            return result;
        }

        private void UpdateProgress() {
            double MaxMinDelta = MaxValue - MinValue;
            double ValueMinDelta = Value - MinValue;
            
            // An empty range (MaxValue equal to MinValue) shows the bar full instead of dividing
            // by zero. With Min 0, Max 10 and Value 4, the ratio is 0.4.
            double valueRatio = 1.0;
            if (MaxMinDelta > 0) {
                valueRatio = ValueMinDelta / MaxMinDelta;
            }
            

            if (ValueMinDelta > 0 && !glowingAnimationPlaying) {
                GlowingAnimation.Begin();
                glowingAnimationPlaying = true;
            } else if (ValueMinDelta <= 0 && glowingAnimationPlaying) {
                glowingAnimationPlaying = false;
                GlowingAnimation.Stop();
            }

            if (LayoutRoot != null && ValueIndicator != null) {
                double startHeight = ValueIndicator.ActualHeight;

                // Pausing first lets ActualHeight be read mid-animation. Stop drops the animated
                // value, so the read height is written back as a local Height for the new
                // animation to start from.
                if (heightAnimationStoryboard != null) {
                    heightAnimationStoryboard.Pause();
                    startHeight = ValueIndicator.ActualHeight;
                    heightAnimationStoryboard.Stop();
                    ValueIndicator.Height = startHeight;
                }

                heightAnimationStoryboard = new Storyboard();
                DoubleAnimation heightAnimation = new DoubleAnimation();
                heightAnimation.From = startHeight;
                heightAnimation.To = LayoutRoot.ActualHeight * valueRatio;

                Duration duration = new Duration(TimeSpan.FromMilliseconds(300));
                heightAnimation.Duration = duration;

                Storyboard.SetTarget(heightAnimation, ValueIndicator);
                Storyboard.SetTargetProperty(heightAnimation, new PropertyPath(FrameworkElement.HeightProperty));
                heightAnimationStoryboard.Children.Add(heightAnimation);
                heightAnimationStoryboard.Duration = duration;

                heightAnimationStoryboard.Begin();
                // When the animation finishes, the final height is kept as a local Height, and the
                // storyboard is stopped and cleared, so the next update starts from a plain value.
                heightAnimationStoryboard.Completed += delegate(object sender, EventArgs e) {
                    Storyboard completedStoryboard = (Storyboard)sender;
                    double currentHeight = ValueIndicator.ActualHeight;
                    completedStoryboard.Stop();
                    ValueIndicator.Height = currentHeight;
                    heightAnimationStoryboard = null;
                };
            }
        }
    }
}
