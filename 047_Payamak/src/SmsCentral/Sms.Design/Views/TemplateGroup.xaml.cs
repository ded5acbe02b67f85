/*
 * A WPF user control for editing a template group, shown as dialog content through the
 * IDialogViewGuest contract. When loaded, it puts keyboard focus on the group title text box.
 * Double-clicking a data grid cell raises Accepted so the hosting dialog can respond.
 */
using Sms.Controls.MyUserControl;
using Sms.Design.DialogService;
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace Sms.Design.Views
{
    /// <summary>
    /// Interaction logic for TemplateGroup.xaml
    /// </summary>
    public partial class TemplateGroup : UserControl, IDialogViewGuest, INotifyPropertyChanged
    {
        public TemplateGroup()
        {
            InitializeComponent();
            // Focus is set on Loaded rather than in the constructor, because the text box can only
            // take keyboard focus once it is part of the displayed visual tree.
            this.Loaded += new RoutedEventHandler(TemplateGroup_Loaded);
        }

        private void TemplateGroup_Loaded(object sender, RoutedEventArgs e)
        {
            this.txtTemplateGroupTitle.Focus();
        }

        #region IDialogViewGuest Members

        public string Title { get; set; }

        public ImageSource ImageHeader { get; set; }

        public event EventHandler Closing;

        public event EventHandler Accepted;

        public event PropertyChangedEventHandler PropertyChanged;

        public bool DialogResult { get; set; }

        #endregion

        /// <summary>
        /// Raises Accepted with this control as sender; does nothing when no handler is attached.
        /// </summary>
        protected virtual void OnAccepted()
        {
            if (this.Accepted != null)
                Accepted(this, EventArgs.Empty);
        }

        protected virtual void OnClosing()
        {
            if (Closing != null)
                Closing(this, EventArgs.Empty);
        }

        private void NotifyPropertyChanged(String info)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(info));
            }
        }

        /// <summary>
        /// Any cell double-click raises Accepted directly, and DialogResult is not changed here.
        /// </summary>
        private void DataGridCell_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            this.OnAccepted();
        }
    }
}
