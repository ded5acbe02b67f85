/*
 * Restricts a control according to software features: the behavior reads up to two feature values,
 * a combining mode and a view mode from attached properties on the element it is attached to. When
 * that element loads, it asks Features.CheckAccess whether the features are available. Without
 * access the control is collapsed or disabled. In the fallback case its button loses its command
 * and shows a request-access message when clicked. The check runs on each Loaded event, so the
 * attached properties need to be set before the element loads.
 */
using System.Windows;
using System.Windows.Interactivity;
using Sms.Design.DialogService;

namespace Sms.Design.Behaviors
{
    using System;
    using System.Linq;
    using System.Windows.Controls;
    using Common.Lock;
    using Common.Utilities;
    public class BehaviorAccessControl : Behavior<FrameworkElement>
    {
        /// <summary>
        /// These attached properties are read back from AssociatedObject, not from the behavior
        /// instance, so they must be set on the same element the behavior is attached to.
        /// </summary>
        public static readonly DependencyProperty SoftwareFeatureProperty =
            DependencyProperty.RegisterAttached("SoftwareFeature", typeof(enumFeatures), typeof(BehaviorAccessControl),
                                                new PropertyMetadata(null));
        public static readonly DependencyProperty SoftwareFeature2Property =
            DependencyProperty.RegisterAttached("SoftwareFeature2", typeof(enumFeatures), typeof(BehaviorAccessControl),
                                                new PropertyMetadata(null));
        public static readonly DependencyProperty SoftwareFeatureAccessViewModeProperty =
            DependencyProperty.RegisterAttached("SoftwareFeatureAccessViewMode", typeof(AccessViewMode), typeof(BehaviorAccessControl),
                                                new PropertyMetadata(null));


        /// <summary>
        /// Defaults to And, so when this property is not set both features must be granted.
        /// </summary>
        public static readonly DependencyProperty SoftwareFeatureOperationModeProperty =
            DependencyProperty.RegisterAttached("SoftwareFeatureOperationMode", typeof(OperationMode), typeof(BehaviorAccessControl),
                                                new PropertyMetadata(OperationMode.And));



        #region Methods

        public static enumFeatures GetSoftwareFeature(DependencyObject obj)
        {
            return (enumFeatures)obj.GetValue(SoftwareFeatureProperty);
        }

        public static void SetSoftwareFeature(DependencyObject obj, enumFeatures value)
        {
            obj.SetValue(SoftwareFeatureProperty, value);
        }

        public static enumFeatures GetSoftwareFeature2(DependencyObject obj)
        {
            return (enumFeatures)obj.GetValue(SoftwareFeature2Property);
        }

        public static void SetSoftwareFeature2(DependencyObject obj, enumFeatures value)
        {
            obj.SetValue(SoftwareFeature2Property, value);
        }

        public static AccessViewMode GetSoftwareFeatureAccessViewMode(DependencyObject obj)
        {
            return (AccessViewMode)obj.GetValue(SoftwareFeatureAccessViewModeProperty);
        }

        public static void SetSoftwareFeatureAccessViewMode(DependencyObject obj,AccessViewMode value)
        {
            obj.SetValue(SoftwareFeatureAccessViewModeProperty, value);
        }

        public static OperationMode GetSoftwareFeatureOperationMode(DependencyObject obj)
        {
            return (OperationMode)obj.GetValue(SoftwareFeatureOperationModeProperty);
        }

        public static void SetSoftwareFeatureOperationMode(DependencyObject obj, OperationMode value)
        {
            obj.SetValue(SoftwareFeatureOperationModeProperty, value);
        }

        /// <summary>
        /// The check waits for Loaded rather than running here, so the element's visual children
        /// exist when the fallback searches them; OnDetaching removes the same two handlers.
        /// </summary>
        protected override void OnAttached()
        {
            AssociatedObject.Loaded += CheckAllPropertyValues;
            AssociatedObject.Unloaded += AssociatedObject_Unloaded;
        }

        protected override void OnDetaching()
        {
            AssociatedObject.Loaded -= CheckAllPropertyValues;
            AssociatedObject.Unloaded -= AssociatedObject_Unloaded;
        }

        private void AssociatedObject_Unloaded(object sender, RoutedEventArgs e)
        {

        }

        private void CheckAllPropertyValues(object sender, RoutedEventArgs e)
        {
            // Only Control-derived elements are handled; any other FrameworkElement is left as it
            // is.
            var control = AssociatedObject as Control;

            if (control == null)
                return;

            var softwareFeature = GetSoftwareFeature(AssociatedObject);
            var softwareFeature2 = GetSoftwareFeature2(AssociatedObject);
            
            var op = GetSoftwareFeatureOperationMode(AssociatedObject);
            var accessViewMode = GetSoftwareFeatureAccessViewMode(AssociatedObject);
            // Access granted means the control keeps whatever visibility, enabled state and
            // command it already has.
            var haveAccess = this.HaveFeature(softwareFeature, softwareFeature2, op);

            //access is available by user, nothing to change
            if (haveAccess)
                return;

            var isVisibility = accessViewMode == AccessViewMode.Visibility;
            var isEnabled = accessViewMode == AccessViewMode.IsEnabled;


            var haveAccessParametric = accessViewMode == AccessViewMode.Parametric;

            if (isVisibility)
            {
                control.Visibility = Visibility.Collapsed;
                return;
            }

            if (isEnabled)
            {
                control.IsEnabled = false;
                return;
            }

            // Parametric leaves the choice to the global Features.HideFeature flag: true collapses
            // the control, false disables it.
            if (haveAccessParametric)
            {
                var hideFeature = Features.HideFeature;

                if (hideFeature)
                    control.Visibility = Visibility.Collapsed;
                else
                    control.IsEnabled = false;
                return;
            }

            // For any other view mode the same global flag is checked first; only when it is false
            // does the code below keep the control visible and enabled but take over its button.
            if (Features.HideFeature)
            {
                control.Visibility = Visibility.Collapsed;
                return;
            }

            #region IsCommandControl

            var messageBoxService = new MessageBoxService();
            var button = default(Button);
            // Any exception while finding or rewiring the button is caught and ignored, leaving
            // the control in whatever state it reached.
            try
            {
                if (AssociatedObject is Button)
                    button = AssociatedObject as Button;
                else
                {
                    // For a composite control only the first Button among its visual children is
                    // changed; if there is none, nothing else happens.
                    button = AssociatedObject.FindVisualChildren<Button>().ToList()
                        .FirstOrDefault();
                }

                // Clearing Command stops the bound action, so a click only runs the handler added
                // below, which shows the RequestAccess resource text.
                if (button != null)
                    button.Command = null;

                if (button != null)
                    button.Click +=
                        (sender2, e2) =>
                        {
                            messageBoxService.Show(Application.Current.TryFindResource("RequestAccess").ToString());
                            e.Handled = true;
                        };
            }
            catch (Exception)
            {
            }

            #endregion
        }

        /// <summary>
        /// Any op other than Or is treated as And. Example: first feature denied, second granted
        /// gives true with Or, but false with And, where the second feature is never checked.
        /// </summary>
        public bool HaveFeature(enumFeatures softwareFeature, enumFeatures softwareFeature2
            ,OperationMode op = OperationMode.And)
        {

            //either feature is enough
            if (op == OperationMode.Or)
            {
                if (Features.CheckAccess(softwareFeature))
                {
                    return true;
                }


                return Features.CheckAccess(softwareFeature2);
            }


            //both features are required
            if (Features.CheckAccess(softwareFeature))
            {
                return Features.CheckAccess(softwareFeature2);
            }





            return false;

        }




        #endregion
    }
}
