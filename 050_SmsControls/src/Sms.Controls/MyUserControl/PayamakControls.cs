// Missing from the first commit: the controls Sms.Design's (047) XAML takes from Sms.Controls and no file defines,
// in their plainest working form over the WPF controls they stand for.
using System;
using System.Windows;
using System.Windows.Controls;

namespace Sms.Controls.MyUserControl
{
    /// <summary>The frame a page's content is placed in.</summary>
    public class ContentPlaceHolder : ContentControl
    {
    }

    /// <summary>The grid of the lists.</summary>
    public class DataGridBase : DataGrid
    {
    }

    /// <summary>A date chosen from a popup calendar; DateTime is today until one is chosen.</summary>
    public class DatePickerPopup : DatePicker
    {
        public DateTime DateTime
        {
            get { return SelectedDate ?? DateTime.Today; }
            set { SelectedDate = value; }
        }
    }

    /// <summary>A date and time: the date chosen from a popup calendar, the time of day kept as set.</summary>
    public class DateTimePickerPopup : DatePickerPopup
    {
    }

    /// <summary>A password entry (the WPF PasswordBox is sealed: this one holds it); Password binds both ways.</summary>
    public class PasswordBox : UserControl
    {
        public static readonly DependencyProperty PasswordProperty = DependencyProperty.Register("Password", typeof(string), typeof(PasswordBox),
            new FrameworkPropertyMetadata("", FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, (d, e) =>
            {
                var box = ((PasswordBox)d).passwordBox;
                if (box.Password != (string)e.NewValue)
                    box.Password = (string)e.NewValue ?? "";
            }));

        private readonly System.Windows.Controls.PasswordBox passwordBox = new System.Windows.Controls.PasswordBox();

        public PasswordBox()
        {
            Content = passwordBox;
            passwordBox.PasswordChanged += (sender, e) => Password = passwordBox.Password;
        }

        public string Password
        {
            get { return (string)GetValue(PasswordProperty); }
            set { SetValue(PasswordProperty, value); }
        }
    }
}
