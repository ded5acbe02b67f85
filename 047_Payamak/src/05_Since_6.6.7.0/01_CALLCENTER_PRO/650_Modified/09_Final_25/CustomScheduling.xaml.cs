/*
 * Provides a dialog view for picking a send date and time. It focuses the date picker on load and
 * raises Accepted when OK is clicked. It also checks each keystroke in the time box so that only
 * input giving an hour of 0 to 23 and a minute of 0 to 59 gets through. Title raises change
 * notification, and the Accepted and Closing events are for the hosting dialog.
 */
namespace Sms.Design.Views
{
    using System;
    using System.CodeDom.Compiler;
    using System.ComponentModel;
    using System.Diagnostics.CodeAnalysis;
    using System.Linq;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    using System.Windows;
    using System.Windows.Automation;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;
    using System.Windows.Ink;
    using System.Windows.Input;
    using System.Windows.Markup;
    using System.Windows.Media;
    using System.Windows.Media.Animation;
    using System.Windows.Media.Effects;
    using System.Windows.Media.Media3D;
    using System.Windows.Media.TextFormatting;
    using Calbevan.Loger;

    public partial class CustomScheduling : UserControl, Sms.Design.DialogService.IDialogViewGuest, INotifyPropertyChanged
    {
        private string title;

        public CustomScheduling()
        {
            // Called before InitializeComponent, so it runs before the XAML content is built.
            Base.BindCultureInfo(this);
            InitializeComponent();
            // Focus waits for Loaded because a WPF element cannot take keyboard focus until it is
            // in the visual tree.
            this.Loaded += CustomScheduling_Loaded;
        }

        private void CustomScheduling_Loaded(object sender, System.Windows.RoutedEventArgs e)
        {
            datSendDate.Focus();
        }

        public string Title
        {
            get
            {
                return title;
            }
            set
            {
                title = value;
                // Every assignment notifies, even when the value is unchanged, so bindings to
                // Title refresh after each set.
                OnPropertyChanged(P8t309kfPED8Poi1qp.d8Jyh9eEO6ASfbkjp3.WTSCnJg8xc(1412));
            }
        }

        public System.Windows.Media.ImageSource ImageHeader { get; set; }

        public event System.EventHandler Closing;

        public event System.EventHandler Accepted;

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        public bool DialogResult { get; set; }

        protected virtual void OnAccepted()
        {
            // Copying the delegate to a local before the null check keeps a handler that
            // unsubscribes in between from causing a null call.
            System.EventHandler handler = Accepted;
            if (handler != null)
            {
                handler(this, System.EventArgs.Empty);
            }
        }

        protected virtual void OnClosing()
        {
            System.EventHandler handler = Closing;
            if (handler != null)
            {
                handler(this, System.EventArgs.Empty);
            }
        }

        private void btnOk_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            // Only raises Accepted and leaves DialogResult untouched.
            OnAccepted();
        }

        private void OnPropertyChanged(string propertyName)
        {
            System.ComponentModel.PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        private void mtxtSendTime_PreviewTextInput(object sender, System.Windows.Input.TextCompositionEventArgs o)
        {
            try
            {
                // A non-digit marks the input as rejected, but the checks below still run, and
                // they can only keep Handled true.
                if (!char.IsDigit(o.Text, o.Text.Length - 1)) o.Handled = true;

                char[] enteredTime = mtxtSendTime.Text.ToArray();
                // The typed character goes into the first '_' placeholder, or, when none remains,
                // overwrites the character at the caret.
                int slot = mtxtSendTime.Text.IndexOf('_');
                // Convert.ToChar throws unless the input is exactly one character, and a caret at
                // the end of the text gives an index past the array. Both errors reach the outer
                // catch, which rejects the keystroke.
                enteredTime[slot < 0 ? mtxtSendTime.SelectionStart : slot] = Convert.ToChar(o.Text);
                string[] time = string.Join("", enteredTime).Replace(P8t309kfPED8Poi1qp.d8Jyh9eEO6ASfbkjp3.WTSCnJg8xc(1426), "").Split(':');
                int h = 0, m = 0;

                // A part that fails to parse is logged and left as 0, so an unfinished hour or
                // minute does not block typing by itself.
                try
                {
                    h = Convert.ToInt32(time[0]);
                }
                catch (Exception ex)
                {
                    Log.Instance.WriteNew(Calbevan.Loger.LogMesssageType.Error, ex);
                }
                try
                {
                    m = Convert.ToInt32(time[1]);
                }
                catch (Exception ex)
                {
                    Log.Instance.WriteNew(Calbevan.Loger.LogMesssageType.Error, ex);
                }
                // For example, if the hour part of the would-be text parses to 27, h is greater
                // than 23 and the keystroke is discarded.
                if (h > 23 || m > 59) o.Handled = true;
            }
            catch (Exception ex)
            {
                Log.Instance.WriteNew(Calbevan.Loger.LogMesssageType.Error, ex);
                o.Handled = true;
            }

        }
    }
}
