// Stands in for Android.Widget.Toast of Mono.Android: a short message over the screen. On this
// device Show hands the text to whoever listens on Toast.Shown (the phone's screen), or prints it.
using System;
using Android.Content;

namespace Android.Widget
{
    /// <summary>
    /// A message made by MakeText and put on screen by Show.
    /// </summary>
    public class Toast
    {
        #region [ Properties ]

        /// <summary>
        /// Raised with the text of every toast shown; with no listener the text is printed.
        /// </summary>
        public static event Action<string> Shown;

        public string Text { get; }

        public ToastLength Duration { get; }

        #endregion

        #region [ CTOR ]

        Toast(string text, ToastLength duration)
        {
            Text = text;
            Duration = duration;
        }

        #endregion

        #region [ Methods ]

        public static Toast MakeText(Context context, string text, ToastLength duration)
        {
            return new Toast(text, duration);
        }

        public void Show()
        {
            var shown = Shown;
            if (shown != null)
                shown(Text);
            else
                Console.WriteLine("Toast: " + Text);
        }

        #endregion
    }
}
