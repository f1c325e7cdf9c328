// Stand-in for the Silverlight runtime's types: the dependency property system (System.Windows).
// Effective value = animated value, else local value, else the registered default.
using System.Collections.Generic;
using System.Reflection;
using System.Windows.Threading;

namespace System.Windows
{
    /// <summary>
    /// Stores local and animated values for each DependencyProperty, usable only on the thread that
    /// created the object, and runs the registered callback only when the effective value changes.
    /// PropertyPath finds a property through its public static &lt;name&gt;Property field.
    /// </summary>
    public delegate void PropertyChangedCallback(DependencyObject d, DependencyPropertyChangedEventArgs e);

    public class PropertyMetadata
    {
        public PropertyMetadata(object defaultValue) : this(defaultValue, null) { }
        public PropertyMetadata(object defaultValue, PropertyChangedCallback propertyChangedCallback)
        {
            DefaultValue = defaultValue;
            PropertyChangedCallback = propertyChangedCallback;
        }
        public object DefaultValue { get; private set; }
        public PropertyChangedCallback PropertyChangedCallback { get; private set; }
    }

    public sealed class DependencyPropertyChangedEventArgs : EventArgs
    {
        internal DependencyPropertyChangedEventArgs(DependencyProperty p, object o, object n) { Property = p; OldValue = o; NewValue = n; }
        public DependencyProperty Property { get; private set; }
        public object OldValue { get; private set; }
        public object NewValue { get; private set; }
    }

    public sealed class DependencyProperty
    {
        public static readonly object UnsetValue = new object();
        internal string Name;
        internal Type PropertyType;
        internal object DefaultValue;
        internal PropertyChangedCallback Changed;

        public static DependencyProperty Register(string name, Type propertyType, Type ownerType, PropertyMetadata typeMetadata)
        {
            object d = typeMetadata == null ? null : typeMetadata.DefaultValue;
            if (d == null && propertyType.IsValueType) d = Activator.CreateInstance(propertyType);
            return new DependencyProperty { Name = name, PropertyType = propertyType, DefaultValue = d, Changed = typeMetadata == null ? null : typeMetadata.PropertyChangedCallback };
        }

        public static DependencyProperty RegisterAttached(string name, Type propertyType, Type ownerType, PropertyMetadata defaultMetadata)
        {
            return Register(name, propertyType, ownerType, defaultMetadata);
        }

        // The DependencyProperty held by the static field <name>Property of type t or its bases.
        internal static DependencyProperty Find(Type t, string name)
        {
            FieldInfo f = t.GetField(name + "Property", BindingFlags.Public | BindingFlags.Static | BindingFlags.FlattenHierarchy);
            return f == null ? null : f.GetValue(null) as DependencyProperty;
        }
    }

    public class DependencyObject
    {
        class Entry { public object Local = DependencyProperty.UnsetValue, Animated = DependencyProperty.UnsetValue, AnimationOwner; }
        readonly Dictionary<DependencyProperty, Entry> values = new Dictionary<DependencyProperty, Entry>();

        protected DependencyObject() { Dispatcher = Dispatcher.CurrentDispatcher; }

        // The dispatcher of the thread that created the object; only that thread may touch its values.
        public Dispatcher Dispatcher { get; private set; }

        void Check()
        {
            if (!Dispatcher.CheckAccess()) throw new UnauthorizedAccessException("Invalid cross-thread access.");
        }

        public object GetValue(DependencyProperty dp)
        {
            Check();
            Entry e;
            if (values.TryGetValue(dp, out e))
            {
                if (e.Animated != DependencyProperty.UnsetValue) return e.Animated;
                if (e.Local != DependencyProperty.UnsetValue) return e.Local;
            }
            return dp.DefaultValue;
        }

        /// <summary>
        /// The value is not checked against the property's registered type, so a wrong type is kept
        /// and fails only when a getter casts it. Silverlight's SetValue rejects it with an
        /// ArgumentException.
        /// </summary>
        public void SetValue(DependencyProperty dp, object value) { Change(dp, e => e.Local = value); }

        internal void SetAnimatedValue(DependencyProperty dp, object value, object owner)
        {
            Change(dp, e => { e.Animated = value; e.AnimationOwner = owner; });
        }

        // Removes the animated value if owner is the animation that last set it (a later one took over otherwise).
        internal void ClearAnimatedValue(DependencyProperty dp, object owner)
        {
            Entry e;
            if (values.TryGetValue(dp, out e) && e.AnimationOwner == owner)
                Change(dp, x => { x.Animated = DependencyProperty.UnsetValue; x.AnimationOwner = null; });
        }

        void Change(DependencyProperty dp, Action<Entry> set)
        {
            object old = GetValue(dp);
            Entry e;
            if (!values.TryGetValue(dp, out e)) values[dp] = e = new Entry();
            set(e);
            object now = GetValue(dp);
            if (!Equals(old, now) && dp.Changed != null)
                dp.Changed(this, new DependencyPropertyChangedEventArgs(dp, old, now));
        }
    }

    // A property path: a DependencyProperty, or a name such as "Opacity" or "(Canvas.Left)".
    public sealed class PropertyPath
    {
        readonly object parameter;
        public PropertyPath(object parameter) { this.parameter = parameter; }
        public PropertyPath(string path) { parameter = path; }

        internal DependencyProperty Resolve(DependencyObject target)
        {
            DependencyProperty dp = parameter as DependencyProperty;
            if (dp != null) return dp;
            string p = ((string)parameter).Trim('(', ')');
            int dot = p.LastIndexOf('.');
            dp = dot < 0 ? DependencyProperty.Find(target.GetType(), p)
                         : DependencyProperty.Find(Markup.Xaml.TypeOf(Markup.Xaml.Presentation, p.Substring(0, dot), null), p.Substring(dot + 1));
            if (dp == null) throw new InvalidOperationException("Cannot resolve TargetProperty " + parameter + ".");
            return dp;
        }
    }
}
