/*
 * Shows the message in a borderless, always-on-top window at the center of the screen and closes
 * that window after two seconds.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

namespace Common.Utils
{
    public static class Toast
    {
        /// <summary>
        /// Shows a short notice that closes by itself after two seconds.
        /// </summary>
        public static void Show(string message)
        {
            Window window = new Window()
            {
                Content = new TextBlock() { Text = message, Margin = new Thickness(16) },
                SizeToContent = SizeToContent.WidthAndHeight,
                WindowStyle = WindowStyle.None,
                ResizeMode = ResizeMode.NoResize,
                WindowStartupLocation = WindowStartupLocation.CenterScreen,
                ShowInTaskbar = false,
                Topmost = true
            };
            // The timer has no dispatcher given, so it uses the one of the calling thread, and
            // Show must be called on a UI thread. The Tick handler stops the timer before closing
            // the window, so it runs only once.
            DispatcherTimer timer = new DispatcherTimer() { Interval = TimeSpan.FromSeconds(2) };
            timer.Tick += (sender, e) =>
            {
                timer.Stop();
                window.Close();
            };
            // Show does not block the way ShowDialog would, so the caller goes on at once and the
            // timer starts right after the window appears.
            window.Show();
            timer.Start();
        }
    }
}
