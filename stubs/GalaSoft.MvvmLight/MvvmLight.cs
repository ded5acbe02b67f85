// Stand-in for MVVM Light (GalaSoft.MvvmLight, not served), written from what Sms.Design (047) calls: ViewModelBase with
// RaisePropertyChanged, RelayCommand(<T>) whose CanExecute is asked again on WPF's RequerySuggested, DispatcherHelper.
using System;
using System.ComponentModel;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Input;

namespace GalaSoft.MvvmLight
{
    public abstract class ViewModelBase : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>True inside a XAML designer (no application, or the designer's mode is on).</summary>
        public static bool IsInDesignModeStatic
        {
            get { return (bool)DesignerProperties.IsInDesignModeProperty.GetMetadata(typeof(DependencyObject)).DefaultValue; }
        }

        public virtual void RaisePropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        public virtual void RaisePropertyChanged<T>(Expression<Func<T>> propertyExpression)
        {
            var body = propertyExpression.Body as MemberExpression;
            RaisePropertyChanged(body == null ? null : body.Member.Name);
        }

        /// <summary>
        /// Empty in this stub; MVVM Light's Cleanup unregisters the view model from its Messenger.
        /// </summary>
        public virtual void Cleanup()
        {
        }
    }
}

namespace GalaSoft.MvvmLight.Command
{
    /// <summary>
    /// Holds its delegates strongly and has no RaiseCanExecuteChanged, unlike MVVM Light's
    /// RelayCommand, which keeps weak references by default and can raise CanExecuteChanged on
    /// demand.
    /// </summary>
    public class RelayCommand : ICommand
    {
        private readonly Action execute;
        private readonly Func<bool> canExecute;

        public RelayCommand(Action execute, Func<bool> canExecute = null)
        {
            if (execute == null)
                throw new ArgumentNullException(nameof(execute));
            this.execute = execute;
            this.canExecute = canExecute;
        }

        public event EventHandler CanExecuteChanged
        {
            add { if (canExecute != null) CommandManager.RequerySuggested += value; }
            remove { if (canExecute != null) CommandManager.RequerySuggested -= value; }
        }

        public bool CanExecute(object parameter)
        {
            return canExecute == null || canExecute();
        }

        public virtual void Execute(object parameter)
        {
            if (CanExecute(parameter))
                execute();
        }
    }

    public class RelayCommand<T> : ICommand
    {
        private readonly Action<T> execute;
        private readonly Func<T, bool> canExecute;

        public RelayCommand(Action<T> execute, Func<T, bool> canExecute = null)
        {
            if (execute == null)
                throw new ArgumentNullException(nameof(execute));
            this.execute = execute;
            this.canExecute = canExecute;
        }

        public event EventHandler CanExecuteChanged
        {
            add { if (canExecute != null) CommandManager.RequerySuggested += value; }
            remove { if (canExecute != null) CommandManager.RequerySuggested -= value; }
        }

        public bool CanExecute(object parameter)
        {
            return canExecute == null || canExecute(Cast(parameter));
        }

        public virtual void Execute(object parameter)
        {
            if (CanExecute(parameter))
                execute(Cast(parameter));
        }

        // A binding hands a string or a boxed number for a T of another type (e.g. CommandParameter="3" for int).
        private static T Cast(object parameter)
        {
            if (parameter == null || parameter is T)
                return parameter == null ? default(T) : (T)parameter;
            Type type = Nullable.GetUnderlyingType(typeof(T)) ?? typeof(T);
            return (T)(type.IsEnum ? Enum.Parse(type, parameter.ToString()) : Convert.ChangeType(parameter, type));
        }
    }
}

namespace GalaSoft.MvvmLight.Threading
{
    public static class DispatcherHelper
    {
        /// <summary>
        /// Does nothing in this stub, whereas MVVM Light's Initialize stores the UI thread's
        /// dispatcher for later calls.
        /// </summary>
        public static void Initialize()
        {
        }
    }
}
