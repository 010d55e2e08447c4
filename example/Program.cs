/*
 * Builds a WPF window that shows thumbnails of the XPS and HD Photo files in a folder. Both
 * formats are registered as filters before the thumbnail control is created. A format that fails
 * to register puts its error message as a line of text above the thumbnails. The folder is read
 * only once the window has loaded. It is the first argument, or the current directory when none is
 * given.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using ImageGear.Core;
using ImageGear.Formats;
using ImageGear.WPF;
using ImageGear.WPF.HDP;
using ImageGear.WPF.XPS;

namespace ImageGear.WPF.Example
{
    /// <summary>
    /// Shows the thumbnails of the XPS and HD Photo files in the folder named on the command line.
    /// </summary>
    public static class Program
    {
        /// <summary>
        /// WPF windows need a single-threaded apartment on the UI thread.
        /// </summary>
        [STAThread]
        public static void Main(string[] args)
        {
            StackPanel panel = new StackPanel();
            Register(ImGearXPS.CreateXPSFormat, panel);
            Register(ImGearHDPhoto.CreateHDPhotoFormat, panel);

            ImGearThumbnailCtl thumbnails = new ImGearThumbnailCtl { Height = 400 };
            panel.Children.Add(thumbnails);
            Window window = new Window { Title = "Thumbnails", Width = 640, Height = 480, Content = panel };
            window.Loaded += (sender, e) => thumbnails.DirectoryAppend(args.Length > 0 ? args[0] : Environment.CurrentDirectory, "*.xps;*.wdp");
            new Application().Run(window);
        }

        private static void Register(Func<IImGearFormat> createFormat, Panel messages)
        {
            try
            {
                ImGearFileFormats.Filters.Add(createFormat());
            }
            catch (ImGearException exception)
            {
                // The error is shown rather than rethrown, so the other format and the window
                // still come up.
                messages.Children.Add(new TextBlock { Text = exception.Message });
            }
        }
    }
}
