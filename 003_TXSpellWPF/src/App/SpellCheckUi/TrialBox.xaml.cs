/*
 * Shows an information dialog whose texts all come from string resources and whose version label
 * comes from the spell checker's assembly. The constructor builds the XAML content and fills every
 * label. Once the native window exists, OnSourceInitialized has the nested helper add a
 * dialog-modal frame through user32 calls. The button closes the window, and the hyperlink starts
 * a process for a fixed web address.
 */
using System;
using System.Windows;
using System.Windows.Input;
using System.Runtime.InteropServices;
using System.Windows.Interop;
using System.Reflection;
using System.Diagnostics;
using NorvoZo.WPF.Proofing;

namespace App.SpellCheckUi
{
    /// <summary>
    /// Interaction logic for TrialBox.xaml
    /// </summary>
    internal partial class TrialBoxWindow : Window
    {
        internal TrialBoxWindow()
        {
            // Must run first, because the named elements assigned below are created by the XAML
            // loader and are null until this call.
            InitializeComponent();
            
            // The version is read from the assembly that defines the spell checker type, not from
            // the running application, so the dialog reports the component's version.
            AssemblyName assemblyName = Assembly.GetAssembly(typeof(TXSpellChecker)).GetName();

            VersionLabel.Content = assemblyName.Version.Major.ToString()
                + "."
                + assemblyName.Version.Minor.ToString();

            // Texts are looked up by key through the resource type's ResourceManager, which
            // follows the current UI culture; a key that is not found yields null and leaves that
            // control empty.
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(NorvoZo.Proofing.TXSpell));

            Title = resources.GetString("HDR_TRIAL_DIALOG");
            HeaderLabel.Content = resources.GetString("LBL_TRIAL_PRODUCT");
            MessageLabel.Content = resources.GetString("LBL_TRIAL_VERSION");
            CaptionLabel.Content = resources.GetString("LBL_TRIAL_COPYRIGHT");
            TitleText.Text = resources.GetString("TXT_TRIAL_INFO");
            BodyText.Text = resources.GetString("TXT_TRIAL_QUESTIONS");
            NoteText.Text = resources.GetString("TXT_TRIAL_FORUM");
            ContactText.Text = resources.GetString("TXT_TRIAL_STORE");
        }

        protected override void OnSourceInitialized(EventArgs e)
        {
            // The window handle only exists once the source is initialized, so the frame style is
            // applied here and not in the constructor.
            WindowFrameHelper.ApplyDialogFrameStyle(this);

            base.OnSourceInitialized(e);
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void NorvoZoTrialBoxImage_MouseDown(object sender, MouseButtonEventArgs e)
        {

        }


        private void Hyperlink_Click(object sender, RoutedEventArgs e)
        {
            System.Diagnostics.Process.Start("http://www.vendor.example/contact/info/");
        }

        /// <summary>
        /// Changes a WPF window's native frame by reading its extended style, adding the
        /// dialog-modal frame bit and forcing Windows to redraw the frame.
        /// </summary>
        internal static class WindowFrameHelper
        {
            private const int GWL_EXSTYLE = -20;
            private const int WS_EX_DLGMODALFRAME = 0x0001;
            private const uint SWP_NOSIZE = 0x0001;
            private const uint SWP_NOMOVE = 0x0002;
            private const uint SWP_NOZORDER = 0x0004;
            private const uint SWP_FRAMECHANGED = 0x0020;
            private const uint WM_SETICON = 0x0080;


            [DllImport("user32.dll")]
            private static extern int GetWindowLong(IntPtr hwnd, int index);

            [DllImport("user32.dll")]
            private static extern int SetWindowLong(IntPtr hwnd, int index, int value);

            [DllImport("user32.dll")]
            private static extern bool SetWindowPos(IntPtr hwnd, IntPtr hwndInsertAfter, int x, int y, int width, int height, uint flags);

            [DllImport("user32.dll")]
            private static extern IntPtr SendMessage(IntPtr hwnd, uint msg, IntPtr wParam, IntPtr lParam);

            public static void ApplyDialogFrameStyle(Window window)
            {
                // The handle is zero if this runs before the window's source exists, which is why
                // the caller is OnSourceInitialized.
                IntPtr hwnd = new WindowInteropHelper(window).Handle;
                int extendedStyle = GetWindowLong(hwnd, GWL_EXSTYLE);

                // The OR keeps every extended style bit that is already set.
                SetWindowLong(hwnd, GWL_EXSTYLE, extendedStyle | WS_EX_DLGMODALFRAME);

                // Windows caches frame styles, so SWP_FRAMECHANGED makes the new style take
                // effect, while NOMOVE, NOSIZE and NOZORDER make the zero position, size and
                // insert-after arguments ignored.
                SetWindowPos(hwnd, IntPtr.Zero, 0, 0, 0, 0, SWP_NOMOVE | SWP_NOSIZE | SWP_NOZORDER | SWP_FRAMECHANGED);
            }

        }
    }
}
