// Stand-in for the phone's Silverlight runtime (System.Windows): the app, its theme resources, its host
// settings, the page's elements, the dispatcher and the phone's error path. There is no device and no
// renderer: MessageBox writes to the console, which is the screen.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Media;
using System.Windows.Threading;

namespace System.Windows
{
    public class Application
    {
        public static Application Current { get; private set; }
        /// <summary>The phone's theme puts its brushes here.</summary>
        public Dictionary<string, object> Resources { get; } = new Dictionary<string, object> { ["PhoneAccentBrush"] = new Brush(), ["PhoneChromeBrush"] = new Brush() };
        public SilverlightHost Host { get; } = new SilverlightHost();
        public event EventHandler<ApplicationUnhandledExceptionEventArgs> UnhandledException;

        public Application()
        {
            Current = this;
        }

        /// <summary>Runs the app's dispatcher for the given phone time; each pass is 10 ms of it.</summary>
        public void Run(TimeSpan time)
        {
            for (TimeSpan end = DispatcherTimer.Clock + time; DispatcherTimer.Clock < end; )
            {
                DispatcherTimer.Pass();
            }
        }

        /// <summary>Runs app code as the phone does: what escapes it goes to UnhandledException, and the app
        /// ends where no handler marks it handled.</summary>
        internal static void Call(Action code)
        {
            try
            {
                code();
            }
            catch (Exception e)
            {
                ApplicationUnhandledExceptionEventArgs args = new ApplicationUnhandledExceptionEventArgs { ExceptionObject = e };
                Current.UnhandledException?.Invoke(Current, args);
                if (!args.Handled)
                {
                    Console.WriteLine("The phone ended the app: " + e);
                    Environment.Exit(1);
                }
            }
        }
    }

    public class SilverlightHost
    {
        public Settings Settings { get; } = new Settings();
    }

    public class Settings
    {
        public bool EnableFrameRateCounter { get; set; }
    }

    public class ApplicationUnhandledExceptionEventArgs : EventArgs
    {
        public Exception ExceptionObject { get; set; }
        public bool Handled { get; set; }
    }

    public enum Visibility { Visible, Collapsed }

    public class UIElement
    {
        public string Name { get; set; }
        public Visibility Visibility { get; set; }
    }

    public record struct Thickness(double Left, double Top, double Right, double Bottom);

    public enum MessageBoxButton { OK }

    public static class MessageBox
    {
        public static void Show(string text)
        {
            Console.WriteLine("[MessageBox] " + text);
        }

        public static void Show(string text, string caption, MessageBoxButton button)
        {
            Console.WriteLine("[MessageBox: " + caption + "] " + text + " [" + button + "]");
        }
    }
}

namespace System.Windows.Media
{
    public class Brush
    {
    }
}

namespace System.Windows.Data
{
    public interface IValueConverter
    {
        object Convert(object value, Type targetType, object parameter, CultureInfo culture);
        object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture);
    }
}

namespace System.Windows.Controls
{
    public class Grid : UIElement
    {
        public List<UIElement> Children { get; } = new List<UIElement>();

        /// <summary>Finds a named element anywhere below this one, or null.</summary>
        public object FindName(string name)
        {
            foreach (UIElement child in Children)
            {
                object found = child.Name == name ? child : (child as Grid)?.FindName(name);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }
    }

    public class TextBlock : UIElement
    {
        public string Text { get; set; }
    }

    public class Button : UIElement
    {
        public object Content { get; set; }
        public event EventHandler Click;

        /// <summary>The user taps the button.</summary>
        public void Tap()
        {
            Application.Call(() => Click?.Invoke(this, EventArgs.Empty));
        }
    }
}

namespace System.Windows.Threading
{
    public class DispatcherTimer
    {
        internal static TimeSpan Clock;
        static readonly List<DispatcherTimer> running = new List<DispatcherTimer>();
        TimeSpan due;
        public TimeSpan Interval { get; set; }
        public event EventHandler Tick;

        public void Start()
        {
            due = Clock + Interval;
            if (!running.Contains(this))
            {
                running.Add(this);
            }
        }

        public void Stop()
        {
            running.Remove(this);
        }

        /// <summary>One pass of the dispatcher: 10 ms on, each running timer that is due ticks.</summary>
        internal static void Pass()
        {
            Clock += TimeSpan.FromMilliseconds(10);
            foreach (DispatcherTimer timer in running.ToArray())
            {
                if (Clock >= timer.due)
                {
                    timer.due = Clock + timer.Interval;
                    Application.Call(() => timer.Tick?.Invoke(timer, EventArgs.Empty));
                }
            }
        }
    }
}
