/*
 * Main window code-behind that sets up keyboard and input state at startup and hooks the native
 * window procedure so custom window messages update shared Settings values. Frame navigation
 * stores the page URI in CurrentPage and focuses a TabIndex-0 text box, while Escape and Back run
 * ShellViewModel commands chosen from CurrentPage. DataContext must be a ShellViewModel, and
 * closing the window calls ViewModelLocator.Cleanup.
 */
using System;
using Sms.Common.Utilities;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Navigation;
using Sms.Common;
using Sms.Controls.MyUserControl;
using Sms.Design.ViewModels;
using TextBox = System.Windows.Controls.TextBox;

namespace Sms.Design
{
    public partial class Shell  : INotifyPropertyChanged
    {
        public Shell()
        {
            InitializeComponent();
            System.Windows.Forms.Application.EnableVisualStyles();
            TextBoxBase.ShowKeyboardText = false;
            Application.Current.MainWindow = this;
            // Sets the WinForms current input language to the layout for the fa-IR culture, so
            // typing starts in that layout.
            System.Windows.Forms.InputLanguage.CurrentInputLanguage = System.Windows.Forms.InputLanguage.FromCulture(new System.Globalization.CultureInfo("fa-IR"));
            Closing += (s, e) => ViewModelLocator.Cleanup();
            // The native handle exists only from SourceInitialized on, so the hook is attached
            // there, not in the constructor.
            SourceInitialized += OnSourceInitialized;
        }
        void OnSourceInitialized(object sender, EventArgs e)

        {
            var handle = new WindowInteropHelper(this).Handle;
            HwndSource? source = HwndSource.FromHwnd(handle);
            if (source == null)
                return;
            // From here on, each message sent to this window passes through HookProc before WPF
            // handles it.
            source.AddHook(HookProc);
        }
        /// <summary>
        /// Never sets handle and always returns zero, so WPF still processes every message after
        /// these Settings updates.
        /// </summary>
        static IntPtr HookProc(IntPtr hWnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handle)
        {
            switch (msg)
            {
                case 0x7102:
                    // Any nonzero lParam becomes true and zero becomes false.
                    Settings.Default.CurrentConnectionModem = Convert.ToBoolean((int)lParam);
                    break;
                case 0x7103:
                    Settings.Default.CurrentConnectionWeb = Convert.ToBoolean((int)lParam);
                    break;
                case 0x7104:
                    Settings.Default.ChargeOfSimcard = lParam.ToString();
                    break;
                case 0x7105:
                    // Joins the decimal text of both parameters; for example, wParam 912 and
                    // lParam 1234567 give "9121234567".
                    Settings.Default.LineOfSimcard = Convert.ToString(wParam.ToInt64()) + Convert.ToString(lParam.ToInt64());
                    break;
                case 0x7106:
                    // Convert.ToByte accepts only lParam values from 0 to 255.
                    var refresh = Convert.ToByte((int)lParam);
                    // Zero leaves RefreshMainPage at its previous value.
                    if (refresh > 0)
                        Settings.Default.RefreshMainPage = refresh;
                    break;

            }
            return IntPtr.Zero;
        }
        public event PropertyChangedEventHandler? PropertyChanged;
        protected void OnPropertyChanged(string propertyName)
        {
            var handler = PropertyChanged;
            if (handler != null)
                handler(this, new PropertyChangedEventArgs(propertyName));
        }
        private void KeyDownHandler(object sender, KeyEventArgs e)
        {
            // Runs the base key handling before the shortcut checks below.
            OnKeyDown(e);

            if (e.Key == Key.Escape)
            {
                var shellViewModel = (ShellViewModel)DataContext;
                // Only on the reporting page does Escape run the shutdown command instead of
                // returning to the main page.
                if (CurrentPage.OriginalString.Contains("ReportingPage"))
                    shellViewModel.ShutDownCommand.Execute(1);
                else
                    shellViewModel.NavigateToMainCommand.Execute(1);
            }
            else if (e.Key == Key.Back)
            {
                var shellViewModel = (ShellViewModel)DataContext;
                shellViewModel.NavigateToMainCommand.Execute(1);
            }

            // digit stays -1 for non-digit keys; for example, NumPad7 gives 7 and D3 gives 3.
            var digit = -1;
            if (Key.NumPad0 <= e.Key && e.Key <= Key.NumPad9)
                digit = e.Key - Key.NumPad0;
            else if (Key.D0 <= e.Key && e.Key <= Key.D9)
                digit = e.Key - Key.D0;

            var focusedElement = Keyboard.FocusedElement;
            if (focusedElement == null)
                return;

            var isLetter = Key.A <= e.Key && e.Key <= Key.Z;
            var isSymbol = Key.OemComma <= e.Key && e.Key <= Key.OemQuotes;
            if (!isLetter && !isSymbol && digit <= -1)
                return;

            var focusedText = focusedElement.ToString();
            // Stops when the focused element's ToString text contains "A" or "}".
            if (focusedText.Contains("A") || focusedText.Contains("}"))
                return;

            // Only a key that passed the checks above and is an Alt system key makes the session's
            // key display visible.
            if (e.SystemKey == Key.LeftAlt || e.SystemKey == Key.RightAlt)
                Session.Session.ShowKeyVisibility = Visibility.Visible;
        }

        private void Shell_OnLoaded(object sender, RoutedEventArgs e)
        {
            ((ShellViewModel)DataContext).NavigateToMainCommand.Execute(null);
        }
        private void Window_Activated(object sender, EventArgs e)
        {
        }
        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
        }

        private void MainFrame_OnNavigated(object sender, NavigationEventArgs e)
        {
            CurrentPage = e.Uri;
            // Searches the whole window's visual tree, so the first TabIndex-0 text box found gets
            // focus; with none, focus is left unchanged.
            var textBoxes = WpfHelpers.FindVisualChildren<TextBox>(this).Where(w => w.TabIndex == 0).ToList();
            if (textBoxes != null && textBoxes.Count > 0)
            {
                Keyboard.Focus(textBoxes[0]);
            }
        }
        public static readonly System.Windows.DependencyProperty CurrentPageProperty = System.Windows.DependencyProperty.Register("CurrentPage", typeof(System.Uri), typeof(Shell), new System.Windows.PropertyMetadata(default(System.Uri)));
        public Uri CurrentPage
        {
            get => (Uri)GetValue(CurrentPageProperty);
            set
            {
                SetValue(CurrentPageProperty, value);
                // Raises the interface event in addition to the dependency-property change, for
                // listeners that use INotifyPropertyChanged.
                OnPropertyChanged(nameof(CurrentPage));
            }
        }
    }
}
