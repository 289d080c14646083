// Stand-in for Coding4Fun's MessagePrompt: Show writes the prompt on the console, the screen, and keeps it
// among the open prompts, where the user can tap one of its buttons.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace Coding4Fun.Phone.Controls
{
    public class MessagePrompt
    {
        public static List<MessagePrompt> Open { get; } = new List<MessagePrompt>();
        public string Title { get; set; }
        public string Message { get; set; }
        public bool IsCancelVisible { get; set; }
        public bool IsAppBarVisible { get; set; }
        public Thickness Margin { get; set; }
        public List<Button> ActionPopUpButtons { get; } = new List<Button>();

        public void Show()
        {
            IEnumerable<object> buttons = ActionPopUpButtons.Select(b => b.Content).Prepend("OK");
            Console.WriteLine("[MessagePrompt " + Title + "] " + Message + " [" + string.Join("] [", IsCancelVisible ? buttons.Append("Cancel") : buttons) + "]");
            Open.Add(this);
        }
    }
}
