/*
 * Keeps a WPF ListBox scrolled to its newest content while it is loaded, bringing items added to a
 * notifying ItemsSource and newly selected items into view. Attaching hooks only Loaded and
 * Unloaded. The collection and selection handlers are added on each load and removed on each
 * unload, and detaching removes the load hooks.
 */
using System;
using System.Collections.Specialized;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interactivity;
using Calbevan.Loger;

namespace Sms.Controls.Behaviors
{
    public class ListboxAutoScrollToLastBehavior : Behavior<ListBox>
    {
        protected override void OnAttached()
        {
            AssociatedObject.Loaded += OnLoaded;
            AssociatedObject.Unloaded += OnUnload;
        }

        protected override void OnDetaching()
        {
            AssociatedObject.Loaded -= OnLoaded;
            AssociatedObject.Unloaded -= OnUnload;
        }

        private void OnLoaded(object e, RoutedEventArgs o)
        {
            // Both handlers below are hooked only when the source raises change notifications, so
            // a plain list gets neither add scrolling nor selection scrolling.
            var notifyCollectionChanged = AssociatedObject.ItemsSource as INotifyCollectionChanged;
            if (notifyCollectionChanged == null)
            {
                return;
            }
            notifyCollectionChanged.CollectionChanged += listbox_CollectionChanged;

            var listbox = AssociatedObject;
            listbox.SelectionChanged += listbox_SelectionChanged;
        }

        private void listbox_SelectionChanged(object e, SelectionChangedEventArgs o)
        {
            // When one change selects several items, the last of them is scrolled to, and any
            // failure is logged instead of rethrown.
            if (o.AddedItems.Count > 0)
            {
                try
                {
                    var listbox = AssociatedObject;
                    if (listbox != null)
                    {
                        listbox.ScrollIntoView(o.AddedItems[o.AddedItems.Count - 1]);
                    }
                }
                catch (Exception ex)
                {
                    Log.Instance.WriteNew(LogMesssageType.Error, new object[] { ex });
                }
            }
        }

        private void OnUnload(object e, RoutedEventArgs o)
        {
            // Unhooking reads ItemsSource again, so it reaches the collection hooked at load only
            // if the source was not replaced meanwhile.
            var notifyCollectionChanged = AssociatedObject.ItemsSource as INotifyCollectionChanged;
            if (notifyCollectionChanged == null)
            {
                return;
            }
            notifyCollectionChanged.CollectionChanged -= listbox_CollectionChanged;

            var listbox = AssociatedObject;
            if (listbox == null)
            {
                return;
            }
            listbox.SelectionChanged -= listbox_SelectionChanged;
        }

        private void listbox_CollectionChanged(object e, NotifyCollectionChangedEventArgs o)
        {
            // Only additions scroll, while removals, moves, replaces and resets are ignored.
            var add = o.Action == NotifyCollectionChangedAction.Add;
            if (!add)
            {
                return;
            }

            var count = AssociatedObject.Items.Count;
            if (count == 0)
            {
                return;
            }

            var listbox = AssociatedObject;
            // For a batch of three added items, NewItems[2] is the one brought into view.
            if (listbox != null && o.NewItems != null && o.NewItems.Count > 0)
            {
                listbox.ScrollIntoView(o.NewItems[o.NewItems.Count - 1]);
            }
        }
    }
}
