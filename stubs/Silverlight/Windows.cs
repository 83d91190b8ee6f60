// Stands in for the Silverlight runtime: System.Windows, its threading, browser and ink parts, and the plug-in host.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Threading;

namespace System.Windows
{
    public class Application
    {
        public Application()
        {
            Current = this;
            Host = new SilverlightHost();
            // Host's part: the package is served at "/{assembly name};component".
            var assembly = GetType().Assembly;
            // Unlike Silverlight's, this stub's constructor also replaces a symbolic link named
            // "/" + assembly name + ";component" with one to the assembly's folder, so component
            // paths resolve to real files.
            var link = new FileInfo("/" + assembly.GetName().Name + ";component");
            if (link.LinkTarget != null) link.Delete();
            Directory.CreateSymbolicLink(link.FullName, Path.GetDirectoryName(assembly.Location));
        }

        public static Application Current { get; private set; }
        public SilverlightHost Host { get; }
        public UIElement RootVisual { get; set; }
        public event StartupEventHandler Startup;
        public event EventHandler Exit;
        public event EventHandler<ApplicationUnhandledExceptionEventArgs> UnhandledException;

        /// <summary>
        /// LoadComponent does nothing in this stub, unlike Silverlight, which parses the XAML at
        /// resourceLocator into component, so nothing declared in App.xaml takes effect.
        /// </summary>
        public static void LoadComponent(object component, Uri resourceLocator) { }

        internal void OnStartup() => Startup?.Invoke(this, new StartupEventArgs());
        internal void OnExit() => Exit?.Invoke(this, EventArgs.Empty);
        internal void OnUnhandledException(ApplicationUnhandledExceptionEventArgs e) => UnhandledException?.Invoke(this, e);
    }

    public delegate void StartupEventHandler(object sender, StartupEventArgs e);

    public sealed class StartupEventArgs : EventArgs { }

    public class ApplicationUnhandledExceptionEventArgs : EventArgs
    {
        public ApplicationUnhandledExceptionEventArgs(Exception ex, bool handled)
        {
            ExceptionObject = ex;
            Handled = handled;
        }

        public Exception ExceptionObject { get; set; }
        public bool Handled { get; set; }
    }

    public abstract class DependencyObject
    {
        public Dispatcher Dispatcher => Dispatcher.Current;
    }

    public sealed class Deployment : DependencyObject
    {
        public static Deployment Current { get; } = new Deployment();
    }

    public struct Point
    {
        public Point(double x, double y)
        {
            X = x;
            Y = y;
        }

        public double X { get; set; }
        public double Y { get; set; }
    }

    public sealed class PropertyPath
    {
        public PropertyPath(string path) { Path = path; }
        public string Path { get; }
    }

    public struct Duration
    {
        public Duration(TimeSpan timeSpan) { TimeSpan = timeSpan; }
        public TimeSpan TimeSpan { get; }
        public static implicit operator Duration(TimeSpan timeSpan) => new Duration(timeSpan);
    }

    public abstract class UIElement : DependencyObject
    {
        internal UIElement parent;
        internal double left, top;

        public Transform RenderTransform { get; set; }
        public double Opacity { get; set; } = 1;
        public bool IsHitTestVisible { get; set; } = true;
        public event MouseEventHandler MouseEnter;
        public event MouseButtonEventHandler MouseLeftButtonDown;
        public event MouseButtonEventHandler MouseRightButtonDown;

        internal void RaiseMouseEnter() => MouseEnter?.Invoke(this, new MouseEventArgs());
        internal void RaiseMouseButton(bool right, MouseButtonEventArgs e) => (right ? MouseRightButtonDown : MouseLeftButtonDown)?.Invoke(this, e);
    }

    public abstract class FrameworkElement : UIElement
    {
        public double Width { get; set; } = double.NaN;
        public double Height { get; set; } = double.NaN;
        public DependencyObject Parent => parent;
    }
}

namespace System.Windows.Interop
{
    public sealed class Content
    {
        // Host's part: the host sets the plug-in's size.
        public double ActualWidth { get; set; }
        public double ActualHeight { get; set; }
    }

    public sealed class SilverlightHost
    {
        public Content Content { get; } = new Content();

        // Host's part from here on: each call into the application, as the plug-in makes it.
        public void Start() => Call(() => Application.Current.OnStartup());

        public void Exit() => Call(() => Application.Current.OnExit());

        public void MouseEnter(UIElement element)
        {
            if (HitTestVisible(element)) Call(() => { for (var e = element; e != null; e = e.parent) e.RaiseMouseEnter(); });
        }

        public void MouseLeftButtonDown(UIElement element) => Press(element, false);

        public void MouseRightButtonDown(UIElement element) => Press(element, true);

        public void Wait(double milliseconds)
        {
            var end = DispatcherTimer.Now + milliseconds;
            DispatcherTimer next;
            while ((next = DispatcherTimer.Running.Where(t => t.Due <= end).OrderBy(t => t.Due).FirstOrDefault()) != null)
            {
                DispatcherTimer.Now = next.Due;
                Call(next.Fire);
            }
            DispatcherTimer.Now = end;
        }

        private static void Press(UIElement element, bool right)
        {
            var args = new MouseButtonEventArgs();
            if (HitTestVisible(element)) Call(() => { for (var e = element; e != null && !args.Handled; e = e.parent) e.RaiseMouseButton(right, args); });
        }

        private static bool HitTestVisible(UIElement element)
        {
            for (var e = element; e != null; e = e.parent) if (!e.IsHitTestVisible) return false;
            return true;
        }

        private static void Call(Action call)
        {
            Run(call);
            while (Dispatcher.Queue.Count > 0) Run(Dispatcher.Queue.Dequeue());
        }

        private static void Run(Action call)
        {
            try
            {
                call();
            }
            catch (Exception ex)
            {
                var e = new ApplicationUnhandledExceptionEventArgs(ex, false);
                Application.Current.OnUnhandledException(e);
                if (!e.Handled) throw;
            }
        }
    }
}

namespace System.Windows.Threading
{
    public sealed class Dispatcher
    {
        internal static readonly Dispatcher Current = new Dispatcher();
        internal static readonly Queue<Action> Queue = new Queue<Action>();

        public DispatcherOperation BeginInvoke(Action a)
        {
            Queue.Enqueue(a);
            return new DispatcherOperation();
        }
    }

    public sealed class DispatcherOperation { }

    public class DispatcherTimer
    {
        internal static double Now;
        internal static readonly List<DispatcherTimer> Running = new List<DispatcherTimer>();
        internal double Due;
        private TimeSpan interval;

        public event EventHandler Tick;

        public TimeSpan Interval
        {
            get => interval;
            set
            {
                interval = value;
                Due = Now + value.TotalMilliseconds;
            }
        }

        /// <summary>
        /// Timers never tick by themselves in this stub, unlike Silverlight's, which tick as real
        /// time passes. Here Fire runs only when SilverlightHost.Wait moves the shared clock Now
        /// past Due.
        /// </summary>
        public void Start()
        {
            Due = Now + interval.TotalMilliseconds;
            if (!Running.Contains(this)) Running.Add(this);
        }

        public void Stop() => Running.Remove(this);

        internal void Fire()
        {
            Due += interval.TotalMilliseconds;
            Tick?.Invoke(this, EventArgs.Empty);
        }
    }
}

namespace System.Windows.Browser
{
    public static class HtmlPage
    {
        public static HtmlWindow Window { get; } = new HtmlWindow();
    }

    public sealed class HtmlWindow
    {
        // As the page's console would show it.
        public object Eval(string code)
        {
            // Eval only writes the script text to standard error and returns null in this stub,
            // unlike Silverlight, which runs it as JavaScript in the page and returns its result.
            Console.Error.WriteLine(code);
            return null;
        }
    }
}

namespace System.Windows.Ink
{
    public sealed class Stroke : DependencyObject { }
}
