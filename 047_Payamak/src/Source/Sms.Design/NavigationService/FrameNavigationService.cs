// Missing from the first commit: the navigation service the locator configures and the view models call. It shows the
// configured page of a key in the Frame "MainFrame" of the main window (the Shell), keeps the key, the parameter handed
// with it and the keys shown before, and hands the Frame's Navigating event on with the key as its sender.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;

namespace Sms.Design.NavigationService
{
    public class FrameNavigationService : IFrameNavigationService, INotifyPropertyChanged
    {
        private readonly Dictionary<Views, Uri> pagesByKey = new Dictionary<Views, Uri>();
        private readonly List<Views> historic = new List<Views>();
        private Frame frame;
        private Views currentViewKey;

        public event NavigatingCancelEventHandler Navigating;
        public event PropertyChangedEventHandler PropertyChanged;

        public Views CurrentViewKey
        {
            get { return currentViewKey; }
            private set { currentViewKey = value; OnPropertyChanged(); OnPropertyChanged(nameof(CurrentPage)); }
        }

        /// <summary>The key of the page shown.</summary>
        public Views CurrentPage => CurrentViewKey;

        public object Parameter { get; private set; }

        public void Configure(Views key, Uri pageType)
        {
            lock (pagesByKey)
                pagesByKey[key] = pageType;
        }

        /// <summary>The page a key shows (null when it is not configured).</summary>
        public Uri GetPage(Views key)
        {
            Uri uri;
            lock (pagesByKey)
                return pagesByKey.TryGetValue(key, out uri) ? uri : null;
        }

        public void NavigateTo(Views pageKey)
        {
            NavigateTo(pageKey, null);
        }

        public virtual void NavigateTo(Views pageKey, object parameter)
        {
            Uri page = GetPage(pageKey);
            if (page == null)
                throw new ArgumentException("No such page: " + pageKey + ". Did you forget to call NavigationService.Configure?", nameof(pageKey));
            Parameter = parameter;
            historic.Add(pageKey);
            CurrentViewKey = pageKey;
            Frame mainFrame = FindFrame();
            if (mainFrame != null)
                mainFrame.Source = page;
        }

        public void GoBack()
        {
            if (historic.Count > 1)
            {
                historic.RemoveAt(historic.Count - 1);
                Views previous = historic[historic.Count - 1];
                historic.RemoveAt(historic.Count - 1);
                NavigateTo(previous, null);
            }
        }

        private Frame FindFrame()
        {
            if (frame == null && Application.Current != null && Application.Current.MainWindow != null)
            {
                frame = Application.Current.MainWindow.FindName("MainFrame") as Frame;
                if (frame != null)
                    frame.Navigating += (sender, e) => Navigating?.Invoke(CurrentViewKey, e);
            }
            return frame;
        }

        private void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
