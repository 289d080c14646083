// Stand-in for Coding4Fun's MessagePrompt: Show writes the prompt on the console, the screen, and keeps it
// among the open prompts, where the user can tap one of its buttons.
using System;
using System.Collections.Generic;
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
            string buttons = IsCancelVisible ? "[OK] [Cancel]" : "[OK]";
            foreach (Button button in ActionPopUpButtons)
            {
                buttons += " [" + button.Content + "]";
            }
            Console.WriteLine("[MessagePrompt " + Title + "] " + Message + " " + buttons);
            Open.Add(this);
        }
    }
}
