/*
 * Extends CustomAndSevenGrid with a second item template, stored as a dependency property so that
 * it can be set in XAML or bound.
 */
using System.Windows;
using System.Windows.Controls;
using Microsoft.Xbox.Samples.Video.Controls.GridLayout;
using Microsoft.Xbox.Samples.Video.UI;


namespace ALTEVEL.Xbox.UI.AESearch
{
    public class AESearchGridControl : CustomAndSevenGrid
    {
        public DataTemplate SecondCustomItemTemplate
        {
            get
            {
                return GetValue(SecondCustomItemTemplateProperty) as DataTemplate;
            }
            set
            {
                SetValue(SecondCustomItemTemplateProperty, value);
            }
        }

        /// <summary>
        /// Registered with null metadata, so the default is null and there is no change callback.
        /// The getter's as-cast returns null for any value that is not a DataTemplate.
        /// </summary>
        public static readonly DependencyProperty SecondCustomItemTemplateProperty = DependencyProperty.Register(
        "SecondCustomItemTemplate",
        typeof(DataTemplate),
        typeof(AESearchGridControl),
        null);
    }
}
