/*
 * Tests the library against the phone runtime in this program: one App fixture is the running app,
 * and the console, redirected per test into a StringWriter, is the screen the assertions read. The
 * dispatcher clock, MessagePrompt.Open and the isolated-storage log are static, so each test
 * clears the open prompts first and writes before it reads. Timed behavior is driven by app.Run in
 * 10 ms dispatcher passes, and errors take the UnhandledException path that Button.Tap and timer
 * ticks share.
 */
using System;
using System.Globalization;
using System.IO;
using System.IO.IsolatedStorage;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using Coding4Fun.Phone.Controls;
using Microsoft.Phone.Shell;
using Xunit;

// The console and Application.Current are shared by the whole run.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Zenletia.Phone.Library.Tests
{
    public class App : Application
    {
    }

    /// <summary>The tests play one app on the phone stand-in, as the phone runs one for its life; the console is its screen.</summary>
    public class LibraryTests : IClassFixture<App>
    {
        /// <summary>
        /// One instance is shared by every test in the class through IClassFixture, so Resources,
        /// Host settings and UnhandledException subscribers carry over from test to test.
        /// </summary>
        readonly App app;
        /// <summary>
        /// xUnit builds a new class instance for each test, so this writer holds only the current
        /// test's output.
        /// </summary>
        readonly StringWriter screen = new StringWriter();
        readonly DatetimeConverter converter = new DatetimeConverter();

        public LibraryTests(App app)
        {
            this.app = app;
            Console.SetOut(screen);
            // Prompts left by earlier tests stay in the static list; clearing it lets
            // Assert.Single and index lookups count only this test's prompts.
            MessagePrompt.Open.Clear();
        }

        [Fact]
        public void AppResGivesTheThemeBrushes()
        {
            AppRes res = new ZenletiaLibrary().AppRes;
            Assert.Same(app.Resources["PhoneAccentBrush"], res.PhoneAccentBrush);
            Assert.Same(app.Resources["PhoneChromeBrush"], res.PhoneChromeBrush);
        }

        [Fact]
        public void DatetimeConverterGivesTheDateText()
        {
            DateTime date = new DateTime(2024, 5, 17, 8, 30, 0);
            // A DateTime and its string form give the same text, and the culture argument does not
            // change it: both expect the current-culture ToString output.
            Assert.Equal(date.ToString(), converter.Convert(date, typeof(string), null, CultureInfo.InvariantCulture));
            Assert.Equal(date.ToString(), converter.Convert(date.ToString(), typeof(string), null, CultureInfo.InvariantCulture));
        }

        [Fact]
        public void DatetimeConverterBranches()
        {
            // Null converts as DateTime.MinValue, unparsable text throws FormatException, and
            // ConvertBack is not supported.
            Assert.Equal(DateTime.MinValue.ToString(), converter.Convert(null, typeof(string), null, null));
            Assert.Throws<FormatException>(() => converter.Convert("no date", typeof(string), null, null));
            Assert.Throws<NotSupportedException>(() => converter.ConvertBack("", typeof(DateTime), null, null));
        }

        [Fact]
        public void LogIsWrittenAppendedAndRead()
        {
            ZenletiaLibrary.write_Log("one\n");
            ZenletiaLibrary.write_Log_Append("two\n");
            Assert.Equal("one\ntwo\n", ZenletiaLibrary.read_Log());
        }

        [Fact]
        public void LogAndFileBranches()
        {
            // Once log.txt is deleted, reading it or any other missing file throws; appending then
            // creates the file, and write_Log overwrites it.
            ZenletiaLibrary.isf.DeleteFile("log.txt");
            Assert.Throws<IsolatedStorageException>(() => ZenletiaLibrary.read_Log());
            Assert.Throws<IsolatedStorageException>(() => ZenletiaLibrary.read_Iso("missing.txt"));
            ZenletiaLibrary.write_Log_Append("created");
            Assert.Equal("created", ZenletiaLibrary.read_Log());
            ZenletiaLibrary.write_Log("replaced");
            Assert.Equal("replaced", ZenletiaLibrary.read_Log());
        }

        [Fact]
        public void IsoFilesStandSideBySide()
        {
            // Fresh GUID contents make each read prove it got its own file's text and not a
            // leftover.
            string a = Guid.NewGuid().ToString(), b = Guid.NewGuid().ToString();
            ZenletiaLibrary.write_Iso("a.txt", a);
            ZenletiaLibrary.write_Iso("b.txt", b);
            Assert.Equal((a, b), (ZenletiaLibrary.read_Iso("a.txt"), ZenletiaLibrary.read_Iso("b.txt")));
        }

        [Fact]
        public void ExitThrowsExitException()
        {
            Assert.Throws<ZenletiaLibrary.ExitException>(ZenletiaLibrary.Exit);
        }

        [Fact]
        public void SlideInCollapsesThenPlaysOnceAfter600Ms()
        {
            Grid panel = new Grid { Name = "ContentPanel" };
            ZenletiaLibrary.do_SlideUpFadeIn(panel, true);
            Assert.Equal(Visibility.Collapsed, panel.Visibility);
            // 550 ms falls short of the 600 ms delay; the next 1500 ms covers it, and the exact
            // screen text shows the transition played only once.
            app.Run(TimeSpan.FromMilliseconds(550));
            Assert.Equal(Visibility.Collapsed, panel.Visibility);
            app.Run(TimeSpan.FromMilliseconds(1500));
            Assert.Equal(Visibility.Visible, panel.Visibility);
            Assert.Equal("[Transition] SlideUpFadeIn played on ContentPanel" + Environment.NewLine, screen.ToString());
        }

        [Fact]
        public void SlideInWithFalseLeavesTheElement()
        {
            Grid panel = new Grid { Visibility = Visibility.Collapsed };
            ZenletiaLibrary.do_SlideUpFadeIn(panel, false);
            app.Run(TimeSpan.FromSeconds(1));
            Assert.Equal((Visibility.Collapsed, ""), (panel.Visibility, screen.ToString()));
        }

        [Fact]
        public void ConfirmPromptsAreSetUp()
        {
            MessagePrompt mp = new ZenletiaLibrary().comfirm_CommonAction();
            // The instance overload gives a cancel button, a ? title and 12-pixel sides; the
            // static one widens the sides to 32 and sets IsAppBarVisible from its argument.
            Assert.Equal((true, "?", "确认操作", new Thickness(12, 320, 12, 0)), (mp.IsCancelVisible, mp.Title, mp.Message, mp.Margin));
            mp = ZenletiaLibrary.comfirm_CommonAction(true);
            Assert.Equal((true, true, "确认操作", new Thickness(32, 320, 32, 0)), (mp.IsCancelVisible, mp.IsAppBarVisible, mp.Message, mp.Margin));
            Assert.False(ZenletiaLibrary.comfirm_CommonAction(false).IsAppBarVisible);
        }

        [Fact]
        public void ShowExceptionShowsItsFullText()
        {
            Exception error = new InvalidOperationException("broken");
            ZenletiaLibrary.showException(error);
            Assert.Contains(error.ToString(), screen.ToString());
        }

        [Fact]
        public void ApplicationTitleIsTheNamespaceLessItsLastPart()
        {
            TextBlock title = new TextBlock { Name = "ApplicationTitle" };
            new ZenletiaLibrary().setApplicationTitle(new Grid { Children = { new Grid { Children = { title } } } });
            // The namespace here, Zenletia.Phone.Library.Tests, becomes ZENLETIA.PHONE.LIBRARY:
            // upper-cased with its last part dropped, and found two grids down.
            Assert.Equal("ZENLETIA.PHONE.LIBRARY", title.Text);
        }

        [Fact]
        public void DebugPromptShowsOncePerErrorWithItsDetails()
        {
            ZenletiaLibrary.DoDeBugDandled();
            Exception error = new InvalidOperationException("tick failed");
            DispatcherTimer timer = new DispatcherTimer();
            // Stopping before the throw limits the timer to one tick, so exactly one prompt opens.
            timer.Tick += (s, e) => { timer.Stop(); throw error; };
            timer.Start();
            app.Run(TimeSpan.FromMilliseconds(100));
            MessagePrompt prompt = Assert.Single(MessagePrompt.Open);
            Assert.Equal(("DeBug:\r\nZenletia.Phone.Library.Tests", "tick failed", "详情"), (prompt.Title, prompt.Message, prompt.ActionPopUpButtons[0].Content));
            prompt.ActionPopUpButtons[0].Tap();
            Assert.EndsWith("[MessageBox: Zenletia.Phone.Library.Tests] " + error + " [OK]" + Environment.NewLine, screen.ToString());
            Button save = new Button();
            save.Click += delegate { throw new InvalidOperationException("click failed"); };
            // An error from a button tap takes the same path and opens a second prompt at index 1.
            save.Tap();
            Assert.Equal("click failed", MessagePrompt.Open[1].Message);
            bool handled = true;
            // Subscribed after the debug handler, this sees whether that handler marked the exit
            // handled, then marks it itself so Application.Call does not call Environment.Exit and
            // end the test run.
            app.UnhandledException += (s, e) => { handled = e.Handled; e.Handled = true; };
            Button quit = new Button();
            quit.Click += delegate { ZenletiaLibrary.Exit(); };
            quit.Tap();
            // False and two prompts: the ExitException is left unhandled and gets no prompt.
            Assert.Equal((false, 2), (handled, MessagePrompt.Open.Count));
        }

        [Fact]
        public void GCCollectRunsOnEveryPass()
        {
            ZenletiaLibrary.DoGCCollect();
            int before = GC.CollectionCount(2);
            app.Run(TimeSpan.FromMilliseconds(100));
            // A collection on each of the ten 10 ms passes gives at least ten generation-2
            // collections; other collections may add more.
            Assert.True(GC.CollectionCount(2) - before >= 10);
        }

        [Fact]
        public void EnableFrameRateCounterTurnsItOn()
        {
            ZenletiaLibrary.EnableFrameRateCounter();
            Assert.True(app.Host.Settings.EnableFrameRateCounter);
        }

        [Fact]
        public void IdleDetectionIsDisabled()
        {
            ZenletiaLibrary.DoApplicationIdleDetectionModeDisabled();
            Assert.Equal(IdleDetectionMode.Disabled, PhoneApplicationService.Current.ApplicationIdleDetectionMode);
        }
    }
}
