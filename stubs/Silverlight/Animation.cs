// Stand-in for the Silverlight runtime's types: storyboards and double animations (System.Windows.Media.Animation).
// A running storyboard is ticked on its dispatcher (every 30 ms); the values it sets lie over the local
// values until Stop, and Completed is raised on the dispatcher once its duration has passed.
using System.Collections.Generic;
using System.Linq;

namespace System.Windows.Media.Animation
{
    /// <summary>
    /// Evaluates a storyboard's children from the time since Begin: Local folds that time into the
    /// simple duration, including repeats and reversals, and each child's ValueAt turns it into a
    /// value starting from the base value read at Bind. Repeats are counted only; Silverlight's
    /// RepeatBehavior can also be a time span, which this stub does not offer.
    /// </summary>
    public struct RepeatBehavior
    {
        public RepeatBehavior(double count) : this() { Count = count; }
        public static RepeatBehavior Forever => new RepeatBehavior(double.PositiveInfinity);
        public double Count { get; private set; }
    }

    public struct KeyTime
    {
        public static KeyTime FromTimeSpan(TimeSpan timeSpan) { return new KeyTime { TimeSpan = timeSpan }; }
        public TimeSpan TimeSpan { get; private set; }
    }

    // Recorded only: spline key frames progress linearly here.
    public sealed class KeySpline
    {
        public Point ControlPoint1 { get; set; }
        public Point ControlPoint2 { get; set; }
    }

    /// <summary>
    /// Unlike Silverlight's Timeline, this stub has no BeginTime, SpeedRatio or FillBehavior. Every
    /// child starts with its storyboard, runs at normal speed and holds its end value until Stop,
    /// as Silverlight's default HoldEnd does.
    /// </summary>
    public abstract class Timeline : DependencyObject
    {
        internal DependencyObject Target;
        internal string TargetName;
        internal PropertyPath TargetProperty;
        internal IDictionary<string, object> Scope;   // names of the XAML it came from, for TargetName
        DependencyObject boundTarget;
        DependencyProperty boundProperty;
        double baseValue;

        protected Timeline() { RepeatBehavior = new RepeatBehavior(1); }

        public Duration Duration { get; set; }
        public RepeatBehavior RepeatBehavior { get; set; }
        public bool AutoReverse { get; set; }
        public event EventHandler Completed;

        internal void RaiseCompleted() { Completed?.Invoke(this, EventArgs.Empty); }

        internal virtual double NaturalMs => 1000;
        double SimpleMs => Duration.HasTimeSpan ? Duration.TimeSpan.TotalMilliseconds : NaturalMs;

        // Whole active time in ms (infinite for Forever).
        internal double TotalMs => RepeatBehavior.Count * SimpleMs * (AutoReverse ? 2 : 1);

        // Maps the time since begin to the time within the simple duration; true once the active time is over.
        internal bool Local(double t, out double local)
        {
            double d = SimpleMs, period = d * (AutoReverse ? 2 : 1), total = TotalMs;
            bool done = t >= total;
            double p = period <= 0 ? 0 : done ? (total % period == 0 ? period : total % period) : t % period;
            local = p > d ? period - p : p;
            return done;
        }

        internal virtual void Bind()
        {
            DependencyObject target = Target;
            object named;
            if (target == null && TargetName != null && Scope != null && Scope.TryGetValue(TargetName, out named)) target = named as DependencyObject;
            if (target == null) throw new InvalidOperationException("Cannot resolve TargetName " + TargetName + ".");
            if (TargetProperty == null) throw new InvalidOperationException("No TargetProperty.");
            boundTarget = target;
            boundProperty = TargetProperty.Resolve(target);
            baseValue = (double)target.GetValue(boundProperty);
        }

        internal virtual void ApplyAt(double t)
        {
            double local;
            Local(t, out local);
            boundTarget.SetAnimatedValue(boundProperty, ValueAt(local, SimpleMs, baseValue), this);
        }

        internal virtual void Unbind()
        {
            if (boundTarget != null) boundTarget.ClearAnimatedValue(boundProperty, this);
        }

        internal virtual double ValueAt(double local, double duration, double from) { return from; }
    }

    [Markup.ContentProperty("Children")]
    public sealed class Storyboard : Timeline
    {
        double start, pausedAt = -1;
        bool running;

        public Storyboard() { Children = new List<Timeline>(); }
        public List<Timeline> Children { get; private set; }

        public static void SetTarget(Timeline timeline, DependencyObject target) { timeline.Target = target; }
        public static void SetTargetName(Timeline element, string name) { element.TargetName = name; }
        public static void SetTargetProperty(Timeline element, PropertyPath path) { element.TargetProperty = path; }

        internal override double NaturalMs => Children.Count == 0 ? 0 : Children.Max(c => c.TotalMs);

        static double Now => System.Windows.Threading.Dispatcher.Clock.Elapsed.TotalMilliseconds;

        // Begins (or restarts) from the current values of the targets.
        public void Begin()
        {
            foreach (Timeline c in Children) c.Bind();
            start = Now;
            pausedAt = -1;
            running = true;
            Dispatcher.Animate(this);
            foreach (Timeline c in Children) c.ApplyAt(0);
        }

        /// <summary>
        /// Silverlight also has Resume, but this stub does not, so a paused storyboard only runs
        /// again through Begin, which restarts it from zero.
        /// </summary>
        public void Pause()
        {
            if (running && pausedAt < 0) pausedAt = Now;
        }

        // Stops and takes its values away: the targets show their local values again.
        public void Stop()
        {
            running = false;
            pausedAt = -1;
            foreach (Timeline c in Children) c.Unbind();
        }

        internal override void ApplyAt(double t)
        {
            double local;
            bool done = Local(t, out local);
            foreach (Timeline c in Children) c.ApplyAt(local);
            if (done) { running = false; RaiseCompleted(); }
        }

        // Called by the dispatcher's clock; false once the storyboard no longer runs.
        internal bool Tick()
        {
            if (!running) return false;
            if (pausedAt < 0) ApplyAt(Now - start);
            return running;
        }

        internal override void Bind() { foreach (Timeline c in Children) c.Bind(); }
        internal override void Unbind() { foreach (Timeline c in Children) c.Unbind(); }
    }

    /// <summary>
    /// Unlike Silverlight's DoubleAnimation, this stub has no EasingFunction, so the change from
    /// From to To is always linear.
    /// </summary>
    public sealed class DoubleAnimation : Timeline
    {
        public double? From { get; set; }
        public double? To { get; set; }

        internal override double ValueAt(double local, double duration, double from)
        {
            double a = From ?? from, b = To ?? from;
            return duration <= 0 ? b : a + (b - a) * (local / duration);
        }
    }

    public abstract class DoubleKeyFrame : DependencyObject
    {
        public double Value { get; set; }
        public KeyTime KeyTime { get; set; }
    }

    public sealed class SplineDoubleKeyFrame : DoubleKeyFrame
    {
        public KeySpline KeySpline { get; set; }
    }

    [Markup.ContentProperty("KeyFrames")]
    public sealed class DoubleAnimationUsingKeyFrames : Timeline
    {
        public DoubleAnimationUsingKeyFrames() { KeyFrames = new List<DoubleKeyFrame>(); }
        public List<DoubleKeyFrame> KeyFrames { get; private set; }

        internal override double NaturalMs => KeyFrames.Count == 0 ? 0 : KeyFrames.Max(k => k.KeyTime.TimeSpan.TotalMilliseconds);

        internal override double ValueAt(double local, double duration, double from)
        {
            double t0 = 0, v0 = from;
            foreach (DoubleKeyFrame k in KeyFrames.OrderBy(k => k.KeyTime.TimeSpan))
            {
                double t1 = k.KeyTime.TimeSpan.TotalMilliseconds;
                if (local <= t1) return v0 + (k.Value - v0) * (t1 <= t0 ? 1 : (local - t0) / (t1 - t0));
                t0 = t1;
                v0 = k.Value;
            }
            return v0;
        }
    }
}
