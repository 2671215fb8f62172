// Stand-in for Silverlight's System.Windows.VisualStateManager, VisualStateGroup and VisualState: records each group's current state (no animation runs).
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Controls;
using System.Windows.Markup;

namespace System.Windows
{
    /// <summary>
    /// GoToState looks for the state in the groups of the control's root element (its Content,
    /// as on the console) and then of the control itself, and makes it its group's CurrentState;
    /// a host reads it with GetVisualStateGroups(element)[i].CurrentState or GetCurrentState.
    /// </summary>
    public class VisualStateManager : DependencyObject
    {
        public static readonly DependencyProperty VisualStateGroupsProperty = DependencyProperty.RegisterAttached(
            "VisualStateGroups", typeof(Collection<VisualStateGroup>), typeof(VisualStateManager), null);

        /// <summary>
        /// Moves the control to the named state; false when none of its groups has that state.
        /// </summary>
        public static bool GoToState(Control control, string stateName, bool useTransitions)
        {
            if (control == null)
            {
                throw new ArgumentNullException("control");
            }

            foreach (FrameworkElement element in StateElements(control))
            {
                foreach (VisualStateGroup group in GetVisualStateGroups(element))
                {
                    foreach (VisualState state in group.States)
                    {
                        if (state.Name == stateName)
                        {
                            group.CurrentState = state;
                            return true;
                        }
                    }
                }
            }

            return false;
        }

        public static Collection<VisualStateGroup> GetVisualStateGroups(FrameworkElement obj)
        {
            var groups = (Collection<VisualStateGroup>)obj.GetValue(VisualStateGroupsProperty);
            if (groups == null)
            {
                groups = new Collection<VisualStateGroup>();
                obj.SetValue(VisualStateGroupsProperty, groups);
            }

            return groups;
        }

        /// <summary>
        /// Host: the name of the current state of the control's group of that name; null when none.
        /// </summary>
        public static string GetCurrentState(Control control, string groupName)
        {
            foreach (FrameworkElement element in StateElements(control))
            {
                foreach (VisualStateGroup group in GetVisualStateGroups(element))
                {
                    if (group.Name == groupName && group.CurrentState != null)
                    {
                        return group.CurrentState.Name;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Host: every current state of the control, by group ("" for an unnamed group).
        /// </summary>
        public static IDictionary<string, string> GetCurrentStates(Control control)
        {
            var states = new Dictionary<string, string>();
            foreach (FrameworkElement element in StateElements(control))
            {
                foreach (VisualStateGroup group in GetVisualStateGroups(element))
                {
                    if (group.CurrentState != null)
                    {
                        states[group.Name ?? string.Empty] = group.CurrentState.Name;
                    }
                }
            }

            return states;
        }

        private static IEnumerable<FrameworkElement> StateElements(Control control)
        {
            var userControl = control as UserControl;
            var contentControl = control as ContentControl;
            var root = (userControl != null ? userControl.Content : contentControl != null ? contentControl.Content : null) as FrameworkElement;
            if (root != null)
            {
                yield return root;
            }

            yield return control;
        }
    }

    [ContentProperty("States")]
    public sealed class VisualStateGroup : DependencyObject
    {
        public VisualStateGroup()
        {
            this.States = new Collection<VisualState>();
        }

        public string Name { get; set; }

        public Collection<VisualState> States { get; private set; }

        public VisualState CurrentState { get; internal set; }
    }

    public sealed class VisualState : DependencyObject
    {
        public string Name { get; set; }
    }
}
