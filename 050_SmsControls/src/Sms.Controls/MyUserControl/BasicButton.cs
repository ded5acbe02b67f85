/*
 * Defines a Button subclass with extra bindable values: an image, a corner radius, selection and
 * focus flags, a shortcut-key text with its visibility, two more strings, and one plain string
 * kept in a field. The static constructor points WPF's default style lookup at this type, so the
 * button takes its look from a style keyed by BasicButton. Each added bindable value lives in a
 * dependency property registered further down, and the CLR wrappers only read and write it. Only
 * IsSelected also raises PropertyChanged, and only when it is set through its wrapper.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Calbevan.Loger;

namespace Sms.Controls.MyUserControl
{
    public class BasicButton : Button, INotifyPropertyChanged
    {
        #region Events

        public event PropertyChangedEventHandler PropertyChanged;

        #endregion

        #region MethodInvoker
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected void OnPropertyChanged(string propertyName)
        {
            // Copies the delegate to a local so that a subscriber detaching between the null check
            // and the call cannot leave a null delegate to invoke. With no subscribers, nothing is
            // raised.
            var handler = PropertyChanged;
            if (handler == null)
                return;
            handler(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion

        #region Properties
        public bool IsSelected
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return (bool)GetValue(IsSelectedProperty); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                // The value is stored first, so handlers of the following event read the new
                // value. The event fires on every wrapper assignment, even when the value is
                // unchanged. A binding, style or SetValue call that writes IsSelectedProperty
                // directly bypasses this setter and raises no PropertyChanged.
                SetValue(IsSelectedProperty, value);
                OnPropertyChanged("IsSelected");
            }
        }

        /// <summary>
        /// Backing field for HiddenValueMe. It is a plain field, not a dependency property, so it
        /// cannot be a binding target and changes to it are not announced.
        /// </summary>
        string key;
        public string HiddenValueMe
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return key;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                key = value;
            }
        }

        public ImageSource ImageSource
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return (ImageSource)GetValue(ImageSourceProperty); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { SetValue(ImageSourceProperty, value); }
        }

        public bool IsFocus
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return (bool)GetValue(IsFocusProperty); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { SetValue(IsFocusProperty, value); }
        }

        public CornerRadius CornerRadius
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return (CornerRadius)GetValue(CornerRadiusProperty); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { SetValue(CornerRadiusProperty, value); }
        }

        public string SoftwarePart
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return (string)GetValue(SoftwarePartProperty); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { SetValue(SoftwarePartProperty, value); }
        }

        public string Permission
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return (string)GetValue(PermissionProperty); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { SetValue(PermissionProperty, value); }
        }


        public string ShortcutKey
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return (string)GetValue(ShortcutKeyProperty); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { SetValue(ShortcutKeyProperty, value); }
        }

        public Visibility ShowShortcutKey
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return (Visibility)GetValue(ShowShortcutKeyProperty); }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { SetValue(ShowShortcutKeyProperty, value); }
        }
        #endregion

        #region DependencyProperty
        public static readonly DependencyProperty ImageSourceProperty =
            DependencyProperty.Register("ImageSource", typeof(ImageSource), typeof(BasicButton), new PropertyMetadata(null));

        public static readonly DependencyProperty IsFocusProperty =
            DependencyProperty.Register("IsFocus", typeof(bool), typeof(BasicButton), new PropertyMetadata(false));

        /// <summary>
        /// Every corner radius starts at zero unless a value is set.
        /// </summary>
        public static readonly DependencyProperty CornerRadiusProperty =
            DependencyProperty.Register("CornerRadius", typeof(CornerRadius), typeof(BasicButton), new PropertyMetadata(new CornerRadius(0)));

        /// <summary>
        /// SoftwarePart, Permission and ShortcutKey default to null, so code reading them must
        /// handle an unset value.
        /// </summary>
        public static readonly DependencyProperty SoftwarePartProperty =
            DependencyProperty.Register("SoftwarePart", typeof(string), typeof(BasicButton), new PropertyMetadata(null));

        public static readonly DependencyProperty PermissionProperty =
            DependencyProperty.Register("Permission", typeof(string), typeof(BasicButton), new PropertyMetadata(null));

        /// <summary>
        /// No metadata is passed here, so the default is false, the default of bool.
        /// </summary>
        public static readonly DependencyProperty IsSelectedProperty =
            DependencyProperty.Register("IsSelected", typeof(bool), typeof(BasicButton));

        public static readonly DependencyProperty ShortcutKeyProperty =
            DependencyProperty.Register("ShortcutKey", typeof(string), typeof(BasicButton), new PropertyMetadata(null));

        /// <summary>
        /// Starts as Visible, so hiding the shortcut text requires setting Hidden or Collapsed.
        /// </summary>
        public static readonly DependencyProperty ShowShortcutKeyProperty =
            DependencyProperty.Register("ShowShortcutKey", typeof(Visibility), typeof(BasicButton), new PropertyMetadata(Visibility.Visible));
        #endregion

        #region Constructors
        [MethodImpl(MethodImplOptions.NoInlining)]
        static BasicButton()
        {
            // Replaces the inherited Button style key with this type, so WPF looks up the theme
            // style for BasicButton instead of reusing Button's.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(BasicButton), new FrameworkPropertyMetadata(typeof(BasicButton)));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public BasicButton()
        {
            // Starts the field at an empty string, so HiddenValueMe returns an empty string rather
            // than null before anything else is assigned.
            HiddenValueMe = "";
            this.Focus();
        }
        #endregion
    }
}
