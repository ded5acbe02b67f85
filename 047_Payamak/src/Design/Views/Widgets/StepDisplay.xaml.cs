/*
 * Shows a row of large check boxes in Grid1, one per string in Steps, and marks progress through
 * them by CurrentStep. Assigning a new Steps list rebuilds the columns and boxes. Changing
 * CurrentStep sets each box's checked state. Each change callback raises a static event, named
 * with the property, whose sender is the StepDisplay type rather than the instance.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Collections.Generic;
using System;
using System.Windows.Controls.Primitives;

namespace Sms.Design.Views.Widgets
{
    /// <summary>
    /// Interaction logic for StepDisplay.xaml
    /// </summary>
    public partial class StepDisplay : UserControl
    {
        public StepDisplay()
        {
            InitializeComponent();
        }

        public static readonly DependencyProperty StepsProperty = DependencyProperty.Register("Steps",
            typeof(List<string>), typeof(StepDisplay), new PropertyMetadata(null, ContentChanged));
        /// <summary>
        /// Defaults to 1, compared with zero-based box indexes, so box 1 starts as the current one.
        /// </summary>
        public static readonly DependencyProperty CurrentStepProperty = DependencyProperty.Register("CurrentStep",
            typeof(int), typeof(StepDisplay), new PropertyMetadata(1, CurrentStepChanged));

        public List<string> Steps
        {
            get { return (List<string>)GetValue(StepsProperty); }
            set { SetValue(StepsProperty, value); }
        }
        public int CurrentStep
        {
            get { return (int)GetValue(CurrentStepProperty); }
            set { SetValue(CurrentStepProperty, value); }
        }

        private void SetCheckes()
        {
            if (Steps == null) return;
            for (var i = 0; i < Steps.Count; i++)
            {
                // Relies on Grid1's children being in the same order as Steps, as RenderSteps adds
                // them; children that are not check boxes are skipped.
                var checkBox = Grid1.Children[i] as CheckBox;
                if (checkBox == null)
                {
                    continue;
                }
                // With CurrentStep 2 and three steps, boxes 0 and 1 become checked and box 2
                // becomes indeterminate (null) as the current step.
                checkBox.IsChecked = i < CurrentStep;
                var current = CurrentStep == i;
                if (current)
                    checkBox.IsChecked = null;
            }

        }

        private static void ContentChanged(object e, DependencyPropertyChangedEventArgs o)
        {
            if (o.OldValue != null)
            {
                // Reassigning the same list instance does not rebuild, so items added to that list
                // in place are not shown.
                if (ReferenceEquals(o.NewValue, o.OldValue)) return;
            }
            ((StepDisplay)e).RenderSteps();
            StepsChange("Steps");
        }

        private static void CurrentStepChanged(object e, DependencyPropertyChangedEventArgs o)
        {
            if (o.OldValue != null)
            {
                if (Convert.ToInt32(o.OldValue) == Convert.ToInt32(o.NewValue)) return;
            }
            ((StepDisplay)e).SetCheckes();
            step("CurrentStep");
        }

        /// <summary>
        /// The empty delegate lets the event be raised without a null check. Handlers are shared by
        /// every instance.
        /// </summary>
        public static event PropertyChangedEventHandler StepsChanged = delegate { };
        private static void StepsChange(object e)
        {
            StepsChanged(typeof(StepDisplay), new PropertyChangedEventArgs((string)e));
        }

        public static event PropertyChangedEventHandler StepChanged = delegate { };
        private static void step(object e)
        {
            StepChanged(typeof(StepDisplay), new PropertyChangedEventArgs((string)e));
        }
        private void RenderSteps()
        {
            if (Steps == null) return;
            // FindResource throws if the key is not found; "as" gives null if the resource is not
            // a ControlTemplate.
            var largButtonTemplate = FindResource("LargeButtonControlTemplate") as ControlTemplate;
            Grid1.Children.Clear();
            Grid1.ColumnDefinitions.Clear();
            for (var i = 0; i < Steps.Count; i++)
            {
                // Equal star widths split the row evenly among the steps.
                Grid1.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(50, GridUnitType.Star) });

                var checkBox = new CheckBox
                {
                    Template = largButtonTemplate,
                    Height = 60,
                };
                Grid.SetColumn(checkBox, i);
                Grid.SetRow(checkBox, 0);

                // The tooltip shows the one-based position.
                checkBox.ToolTip = (i + 1).ToString(global::System.Globalization.CultureInfo.InvariantCulture);
                Grid1.Children.Add(checkBox);

                checkBox.Content = Steps[i];

                // With a single step, that box gets only the "First" tag.
                if (i == 0)
                    checkBox.Tag = "First";
                else if (i == Steps.Count - 1)
                    checkBox.Tag = "Last";

                checkBox.VerticalAlignment = VerticalAlignment.Top;
            }
        }
    }
}
