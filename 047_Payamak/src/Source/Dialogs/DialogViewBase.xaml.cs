/*
 * A WPF window that hosts a dialog view model as its content and exposes itself through
 * IModalWindow, so callers can show it modally or modelessly. The guest's Accepted and Closing
 * events set DialogResult and close the window. When IsDialog is false, losing activation also
 * closes it with a false result. Escape closes it, and letter or punctuation keys pressed outside
 * a text input move focus to the first TextBoxBase found.
 */
using Sms.Common.Utilities;
using Sms.Controls.MyUserControl;
using Sms.Design.DialogService;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Input;

namespace Sms.Design.Views.Dialogs
{
    /// <summary>
    /// Interaction logic for DialogViewBase.xaml
    /// </summary>
    public partial class DialogViewBase : Window, IModalWindow
    {
        private readonly IDialogViewGuest ViewModel;
        /// <summary>
        /// Set once Closing fires, so ControlRootDeactivated does not call Close again on a window
        /// that is already closing.
        /// </summary>
        private bool isDialoguClosing;

        public static readonly DependencyProperty ShowCloseButtonProperty = DependencyProperty.Register("ShowCloseButton", typeof(Visibility), typeof(DialogViewBase), new PropertyMetadata(default(Visibility)));

        #region IModalWindow Implementation
        /// <summary>
        /// Forwards to Window's nullable result, not to the public bool DialogResult below, which
        /// hides it.
        /// </summary>
        bool? IModalWindow.DialogResult { get => base.DialogResult; set => base.DialogResult = value; }

        event EventHandler IModalWindow.Closed
        {
            add
            {
                Closed += value;
            }

            remove
            {
                Closed -= value;
            }
        }

        void IModalWindow.Show()
        {
            Show();
        }

        bool? IModalWindow.ShowDialog()
        {
            return this.ShowDialog();
        }

        object IModalWindow.DataContext { get => DataContext; set => DataContext = value; }

        void IModalWindow.Close()
        {
            this.Close();
        }
        #endregion

        public DialogViewBase(IDialogViewGuest contentRoot)
        {
            // Subscribed first so the flag is set on every close path, including Escape and the
            // guest's events.
            Closing += (sender, e) => isDialoguClosing = true;

            ViewModel = contentRoot;

            InitializeComponent();

            ContentRoot.Content = contentRoot;
            // base.DialogResult is set only when IsDialog is true, because Window throws
            // InvalidOperationException when it is set on a window not shown through ShowDialog.
            contentRoot.Accepted += (sender, e) => { DialogResult = true; if (IsDialog) base.DialogResult = true; Close(); };
            contentRoot.Closing += (sender, e) => { DialogResult = false; Close(); };

            WpfHelpers.ShowOrHideOverlay(Application.Current.MainWindow, this);
        }
        public bool DialogResult { get; set; }
        public bool IsDialog { get; set; }

        /// <summary>
        /// Closes only modeless dialogs that are not already closing, and reports a false result.
        /// </summary>
        private void ControlRootDeactivated(object sender, EventArgs e)
        {
            if (!isDialoguClosing && !this.IsDialog)
            {
                DialogResult = false;
                this.Close();
            }
        }

        public Visibility ShowCloseButton
        {
            get
            {
                return (Visibility)GetValue(ShowCloseButtonProperty);
            }
            set { SetValue(ShowCloseButtonProperty, value); }
        }

        #region HotKeys
        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            base.OnPreviewKeyDown(e);

            // Escape is neither a letter nor punctuation, so the method returns at the next check
            // after closing.
            if (e.Key == Key.Escape)
            {
                e.Handled = true;
                Close();
            }

            var focusedElement = Keyboard.FocusedElement;
            var isAlphabetical = e.Key >= Key.A && e.Key <= Key.Z;            //english alphabetical keys
            var isPunctuation = e.Key >= Key.OemComma && e.Key <= Key.OemQuotes; //OEM punctuation keys
            if (!isAlphabetical && !isPunctuation)
                return;

            // Keys typed into a text input already land there, so focus stays where it is.
            if (focusedElement is System.Windows.Controls.Primitives.TextBoxBase
                || focusedElement is System.Windows.Controls.PasswordBox
                || focusedElement is TextBoxBase)
                return;

            // If the visual tree holds no TextBoxBase, this is null and nothing is focused.
            var textbox = this.FindVisualChildren<TextBoxBase>().FirstOrDefault();
            textbox?.Focus();
        }
        #endregion
    }
}
