using System.Windows;
using System.Windows.Controls;

using System.ComponentModel;

namespace Sms.Design.Views
{
    /// <summary>
    /// Interaction logic for SmsCreator.xaml
    /// </summary>
    public partial class SmsCreator : UserControl, INotifyPropertyChanged
    {
        public static readonly DependencyProperty DisplaySimpleProperty = DependencyProperty.Register("DisplaySimple", typeof(Visibility), typeof(SmsCreator));
        public event PropertyChangedEventHandler PropertyChanged;
        protected void OnPropertyChanged(string propertyName)
        {
            var handler = this.PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        public Visibility DisplaySimple
        {
            get { return (Visibility)GetValue(DisplaySimpleProperty); }
            set
            {
                SetValue(DisplaySimpleProperty, value);
                OnPropertyChanged("DisplaySimple");
            }
        }

        public SmsCreator()
        {
            InitializeComponent();
            Loaded += SmsCreator_Loaded;
        }

        private void SmsCreator_Loaded(object sender, RoutedEventArgs e)
        {
        }
    }
}
