// Plays the phone for an app that uses the library: the stand-ins in stubs/ are the phone, the console its screen.
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using Coding4Fun.Phone.Controls;
using Zenletia.Phone.Library;

namespace Sample.Notes
{
    class App : Application
    {
        static void Main()
        {
            App app = new App();
            TextBlock title = new TextBlock { Name = "ApplicationTitle" };
            Grid panel = new Grid { Name = "ContentPanel", Children = { title } };
            Grid page = new Grid { Children = { panel } };

            new ZenletiaLibrary().setApplicationTitle(page);
            Console.WriteLine("Title: " + title.Text);

            ZenletiaLibrary.write_Log("started\n");
            ZenletiaLibrary.write_Log_Append("title set\n");
            Console.Write("Log:\n" + ZenletiaLibrary.read_Log());

            ZenletiaLibrary.comfirm_CommonAction(false).Show();

            // The panel collapses at once, so the first print shows Collapsed; the transition
            // plays about 600 ms later, within one second of passes, so the second shows Visible.
            ZenletiaLibrary.do_SlideUpFadeIn(panel, true);
            Console.WriteLine("ContentPanel: " + panel.Visibility);
            app.Run(TimeSpan.FromSeconds(1));
            Console.WriteLine("ContentPanel: " + panel.Visibility);

            ZenletiaLibrary.DoDeBugDandled();
            DispatcherTimer timer = new DispatcherTimer { Interval = TimeSpan.FromMilliseconds(100) };
            // Stopping first makes this tick once; the error reaches the handler installed above,
            // which opens a prompt rather than letting the app end.
            timer.Tick += (s, e) => { timer.Stop(); throw new InvalidOperationException("the note could not be saved"); };
            timer.Start();
            app.Run(TimeSpan.FromSeconds(1));
            // The newest open prompt is that error's; tapping its first button shows the full
            // exception text in a MessageBox.
            MessagePrompt.Open[MessagePrompt.Open.Count - 1].ActionPopUpButtons[0].Tap();
        }
    }
}
