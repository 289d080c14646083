// Stand-in for the phone's own libraries: the toolkit's transitions (Microsoft.Phone.Controls) and the
// app's lifetime service (Microsoft.Phone.Shell). There is no renderer: a transition that begins says on
// the console which transition played on which element.
using System;
using System.Windows;

namespace Microsoft.Phone.Controls
{
    public interface ITransition
    {
        void Begin();
    }

    public abstract class TransitionElement
    {
        public abstract ITransition GetTransition(UIElement element);
    }

    public enum SlideTransitionMode { SlideUpFadeIn }

    public class SlideTransition : TransitionElement
    {
        public SlideTransitionMode Mode { get; set; }

        public override ITransition GetTransition(UIElement element)
        {
            return new Played(Mode + " played on " + element.Name);
        }

        record Played(string Text) : ITransition
        {
            public void Begin()
            {
                Console.WriteLine("[Transition] " + Text);
            }
        }
    }
}

namespace Microsoft.Phone.Shell
{
    public enum IdleDetectionMode { Enabled, Disabled }

    public class PhoneApplicationService
    {
        public static PhoneApplicationService Current { get; } = new PhoneApplicationService();
        public IdleDetectionMode ApplicationIdleDetectionMode { get; set; }
    }
}
