/*
 * Code-behind for a person-picking dialog view. It gives the hosting dialog a Title and a header
 * image, and it moves focus to the search box once the view is loaded. Filter actions are handed
 * to the PersonListViewModel's FilterCommand. When OK is clicked, the grid's selected rows are
 * copied into the view model before Accepted is raised, so the host reads the choice after it is
 * stored.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Controls.Primitives;
using Sms.DAL;

namespace Sms.Design.Views
{
    /// <summary>
    /// Interaction logic for PersonList.xaml
    /// </summary>
    public partial class PersonList : UserControl, Sms.Design.DialogService.IDialogViewGuest, INotifyPropertyChanged
    {
        #region Properties

        /// <summary>
        /// Registered under the name "Title" with a null default, and read and written through the
        /// Title wrapper below.
        /// </summary>
        public static readonly DependencyProperty _Title =
            DependencyProperty.Register("Title", typeof(string), 
                typeof(PersonList), new PropertyMetadata(null));

        public string Title
        {
            get
            {
                return (string)GetValue(_Title);
            }
            set
            {
                SetValue(_Title, value);
                // Only assignments through this CLR setter raise PropertyChanged, because WPF
                // bindings and styles call SetValue directly.
                SendPropertyChanged("Title");
            }
        }

        private ImageSource imageHeader;
        /// <summary>
        /// Plain backing field with no change notification, so bindings do not pick up a later
        /// assignment.
        /// </summary>
        public ImageSource ImageHeader
        {
            get { return imageHeader; }
            set { imageHeader = value; }
        }

        #endregion

        #region Constractor
        public PersonList()
        {
            // Loaded fires after the control joins the visual tree, which is when the search box
            // can take keyboard focus.
            this.Loaded += new RoutedEventHandler(PersonList_Loaded);
            InitializeComponent();
        }
        #endregion

        #region IDialogViewGuest
        public event EventHandler Closing;
        public event EventHandler Accepted;
        public event PropertyChangedEventHandler PropertyChanged;

        private bool dialogResult;
        /// <summary>
        /// Stored as it is set, and nothing in this view changes it.
        /// </summary>
        public bool DialogResult
        {
            get
            {
                return dialogResult;
            }

            set
            {
                dialogResult = value;
            }
        }

        protected virtual void OnAccepted()
        {
            if (Accepted != null)
                Accepted(this, EventArgs.Empty);
        }

        protected virtual void OnClosing()
        {
            if (Closing != null)
                Closing(this, EventArgs.Empty);
        }
        #endregion

        #region Methods

        void PersonList_Loaded(object sender, RoutedEventArgs e)
        {
            comSearch.Focus();
        }

        void SendPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion

        private void btnOk_Click(object sender, RoutedEventArgs e)
        {
            // the persons picked in the list are the ones the dialog hands back (SelectedItems can't be bound)
            var viewModel = DataContext as ViewModels.PersonListViewModel;
            // If DataContext is not a PersonListViewModel, nothing is stored but Accepted is still
            // raised. Cast<Person> throws if a selected row is not a Person, and an empty
            // selection gives an empty collection.
            if (viewModel != null)
                viewModel.SelItemPersonList = new System.Collections.ObjectModel.ObservableCollection<Person>(grdPersonList.SelectedItems.Cast<Person>());
            // Raised after the selection is stored, so Accepted handlers see the new collection.
            OnAccepted();
        }

        // The list is filtered again on Enter in the filters, a change of group or of "with mobile".
        private void Filter(object sender, RoutedEventArgs e)
        {
            (DataContext as ViewModels.PersonListViewModel)?.FilterCommand.Execute(this);
        }

        private void Filter_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            // Any other key is ignored, so typing alone does not filter the list again.
            if (e.Key == System.Windows.Input.Key.Enter)
                Filter(sender, e);
        }

        private void ChkSelectAll_Checked(object sender, RoutedEventArgs e)
        {
            grdPersonList.SelectAll();
        }

        private void ChkSelectAll_UnChecked(object sender, RoutedEventArgs e)
        {
            // Clears every selected row, including rows that were picked by hand.
            grdPersonList.UnselectAll();
        }
    }
}
