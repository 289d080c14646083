/*
 * Helpers for a Windows Phone app. A static constructor opens the application's isolated store
 * once, and the read and write methods share that store to load, overwrite or append text files
 * such as log.txt. Exit throws ExitException. The handler installed by DoDeBugDandled lets that
 * exception through and turns every other unhandled exception into a prompt with a details button.
 * Other members build confirmation prompts, delay a slide-up fade-in, set a page title from the
 * app namespace and switch runtime settings. A returned prompt appears only after the caller calls
 * Show on it.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.IO;
using System.IO.IsolatedStorage;
using Coding4Fun.Phone.Controls;
using Microsoft.Phone;
using Microsoft.Phone.Shell;
using Microsoft.Phone.Controls;
using System.Windows.Threading;
using System.Windows.Data;
using System.Windows.Media;

namespace Zenletia.Phone.Library
{
    /// <summary>
    /// Each instance reads both brushes from the application resources when it is created, so
    /// Application.Current must already exist. The as cast yields null if a resource is not a
    /// Brush.
    /// </summary>
    public class AppRes
    {
        /// <summary>
        /// 程序系统资源缺味-App强调-运行时刻
        /// </summary>
        public Brush PhoneAccentBrush = Application.Current.Resources["PhoneAccentBrush"] as Brush;
        /// <summary>
        /// 程序系统资源缺-App变幻色-运行时刻
        /// </summary>
        public Brush PhoneChromeBrush = Application.Current.Resources["PhoneChromeBrush"] as System.Windows.Media.Brush;
    }
    /// <summary>
    /// DateTime格式化转换类
    /// </summary>
    public class DatetimeConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // System.Convert parses a string value, and null becomes DateTime.MinValue. ToString
            // then formats with the thread's current culture; the culture argument is not used.
            DateTime date = System.Convert.ToDateTime(value);
            return date.ToString();
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Converting back always throws NotSupportedException, so bind with this converter one
            // way only.
            throw new NotSupportedException();
        }
    }
    public class ZenletiaLibrary
    {
        /// <summary>
        /// A marker type with no members. Current_UnhandledException checks for this type to tell
        /// an exit from an error.
        /// </summary>
        public class ExitException : Exception
        {

        }
        /// <summary>
        /// Each instance gets its own brush set; none of the static members read it.
        /// </summary>
        public AppRes AppRes = new Zenletia.Phone.Library.AppRes();
        public static IsolatedStorageFile isf;
        /// <summary>
        /// The static constructor runs before the first use of any member and opens the app's store;
        /// the unhandled-error prompt is installed by DoDeBugDandled alone.
        /// </summary>
        static ZenletiaLibrary()
        {
            isf = IsolatedStorageFile.GetUserStoreForApplication();
 
        }
        /// <summary>
        /// 退出
        /// </summary>
        public static void Exit()
        {
            // Exit works by throwing. The handler from DoDeBugDandled returns for this type
            // without setting Handled, so the exit does not become an error prompt.
            throw new ZenletiaLibrary.ExitException();
        }
        /// <summary>
        /// 框式界面动画，淡入并且升起
        /// </summary>
        /// <param name="ui"></param>
        /// <param name="isLoaded"></param>
        public static void do_SlideUpFadeIn(UIElement ui, bool isLoaded)
        {
            // When isLoaded is false, the element is left untouched.
            if (isLoaded)
            {
                // The element is hidden at once. After 600 ms the tick makes it visible and starts
                // the slide-up fade-in. Stopping the timer inside the tick keeps this to a single
                // run.
                ui.Visibility = System.Windows.Visibility.Collapsed;
                DispatcherTimer dt = new DispatcherTimer();
                dt.Interval = TimeSpan.FromMilliseconds(600);
                dt.Start();
                dt.Tick += (s, args) =>
                {
                    ui.Visibility = System.Windows.Visibility.Visible;
                    //展开并显示的动画
                    Microsoft.Phone.Controls.TransitionElement te = new Microsoft.Phone.Controls.SlideTransition { Mode = SlideTransitionMode.SlideUpFadeIn };
                    te.GetTransition(ui).Begin();
                    dt.Stop();
                };
            }
        }
        /// <summary>
        /// 通常提示需要点击确认进行操作的对话框
        /// </summary>
        /// <returns></returns>
        public MessagePrompt comfirm_CommonAction()
        {
            // This instance overload is titled "?" and uses 12-pixel side margins. The static
            // overload has no title, uses 32-pixel margins and sets app-bar visibility.
            MessagePrompt mp = new MessagePrompt()
            {
                IsCancelVisible = true,
                Title = "?",
                Message = "确认操作",
                Margin = new Thickness(12, 320, 12, 0)
            };
            return mp;
        }
        /// <summary>
        /// 服务提示需要点击确认进行操作的对话框
        /// </summary>
        /// <returns></returns>
        public static MessagePrompt comfirm_CommonAction(bool IsAppBarVisible)
        {
            MessagePrompt mp = new MessagePrompt()
            {
                IsCancelVisible = true,
                IsAppBarVisible = IsAppBarVisible,
                Message = "确认操作",
                Margin = new Thickness(32, 320, 32, 0)
            };
            return mp;
        }

        public static string read_Log()
        {
            // FileMode.Open fails if log.txt does not exist yet. write_Log and write_Log_Append
            // create it.
            IsolatedStorageFileStream isfs = new IsolatedStorageFileStream("log.txt", FileMode.Open, isf);
            StreamReader sr = new StreamReader(isfs);
            string text = sr.ReadToEnd();
            sr.Close();
            return text;
        }
        public static void write_Log(string log)
        {
            // FileMode.Create replaces any earlier log content, unlike write_Log_Append.
            IsolatedStorageFileStream isfs = new IsolatedStorageFileStream("log.txt", FileMode.Create, isf);
            StreamWriter sw = new StreamWriter(isfs);
            sw.Write(log);
            sw.Close();
        }
        public static string read_Iso(string path)
        {
            // path is relative to the application store held in isf, which all file helpers share.
            IsolatedStorageFileStream isfs = new IsolatedStorageFileStream(path, FileMode.Open, isf);
            StreamReader sr = new StreamReader(isfs);
            string text = sr.ReadToEnd();
            sr.Close();
            return text;
        }
        public static void write_Iso(string path, string text)
        {
            IsolatedStorageFileStream isfs = new IsolatedStorageFileStream(path, FileMode.Create, isf);
            StreamWriter sw = new StreamWriter(isfs);
            sw.Write(text);
            sw.Close();
        }
        /// <summary>
        /// 展示异常消息
        /// </summary>
        /// <param name="exception">异常原因</param>
        public static void showException(Exception exception)
        {
            MessageBox.Show(exception.ToString());
        }
        public static void write_Log_Append(string log)
        {
            // FileMode.Append creates log.txt if it is absent and otherwise writes after its
            // existing content.
            IsolatedStorageFileStream isfs = new IsolatedStorageFileStream("log.txt", FileMode.Append, isf);
            StreamWriter sw = new StreamWriter(isfs);
            sw.Write(log);
            sw.Close();
        }
        /// <summary>
        /// 设置应用程序标题-传入正在使用的Geid
        /// </summary>
        /// <param name="grid"></param>
        public void setApplicationTitle(Grid grid)
        {
            TextBlock applicationTitle;
            // The grid must contain a TextBlock named ApplicationTitle, otherwise the next line
            // dereferences null.
            applicationTitle = grid.FindName("ApplicationTitle") as TextBlock;
            // The last dot-separated segment of the application class's namespace is dropped and
            // the rest is upper-cased. For example, "Zen.Demo" gives "ZEN". A namespace with no
            // dot makes Remove(-1) throw.
            applicationTitle.Text = Application.Current.GetType().Namespace.Remove(Application.Current.GetType().Namespace.LastIndexOf(".")).ToUpper();
        }
        /// <summary>
        /// 预设全局异常处理方案
        /// </summary>
        public static void DoDeBugDandled()
        {
            // Each call adds another subscription, so calling twice shows two prompts for every
            // error.
            Application.Current.UnhandledException += new EventHandler<ApplicationUnhandledExceptionEventArgs>(Current_UnhandledException);         
        }

        static void Current_UnhandledException(object sender, ApplicationUnhandledExceptionEventArgs e)
        {
            if (e.ExceptionObject is ExitException)
            {
                return;
            }
            // Marking the exception handled keeps the app running while the prompt is shown.
            e.Handled = true;
            MessagePrompt mp;
            Button details;
            mp = new MessagePrompt();
            mp.Title = "DeBug:\r\n" + Application.Current.GetType().Namespace;
            mp.Message = e.ExceptionObject.Message;
            details = new Button { Content = "详情" };
            // The details button shows the full exception text, stack trace included, under the
            // namespace as caption.
            details.Click += delegate { MessageBox.Show(e.ExceptionObject.ToString(), Application.Current.GetType().Namespace, MessageBoxButton.OK); };
            mp.ActionPopUpButtons.Add(details);
            mp.Show();
        }
        /// <summary>
        /// 主动开启GC回收
        /// </summary>
        public static void DoGCCollect()
        {
            // With the default Interval and no Stop, GC.Collect runs on every tick for the rest of
            // the app's life.
            DispatcherTimer GCDT = new DispatcherTimer();
            GCDT.Start();
            GCDT.Tick += (a, b) => { GC.Collect(); };
        }
        /// <summary>
        /// 启用屏幕信息
        /// 这是应用程序指定帧速率计数器是否可见
        /// </summary>
        public static void EnableFrameRateCounter()
        {
            Application.Current.Host.Settings.EnableFrameRateCounter = true;
        }
        /// <summary>
        /// 禁用空闲检测
        /// </summary>
        public static void DoApplicationIdleDetectionModeDisabled()
        {
            // With idle detection disabled, the app keeps running while the screen is locked.
            PhoneApplicationService.Current.ApplicationIdleDetectionMode = IdleDetectionMode.Disabled;
        }
    }
}
