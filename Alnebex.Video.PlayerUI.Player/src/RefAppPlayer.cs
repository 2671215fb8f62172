/*
 * Adds to SMFPlayer three dependency properties of type Style, each registered with a null
 * default. The CLR properties only wrap GetValue and SetValue on the matching registered field, so
 * templates, bindings and code all read and write the same stored value.
 */
namespace Alnebex.Video.PlayerUI.Player
{
    using System.Windows;
    using Microsoft.SilverlightMediaFramework.Core;

    /// <summary>
    /// The player of the player page: the SMF player with the styles the page gives its transport
    /// bar, the bar's buttons and its custom control panel.
    /// </summary>
    public class RefAppPlayer : SMFPlayer
    {
        /// <summary>
        /// The registered name must match the wrapper property's name for XAML and bindings to
        /// reach it. The value stays null until a style is set.
        /// </summary>
        public static readonly DependencyProperty TransportBarButtonStyleProperty = DependencyProperty.Register(
            "TransportBarButtonStyle", typeof(Style), typeof(RefAppPlayer), new PropertyMetadata(null));

        public static readonly DependencyProperty TransportBarStyleProperty = DependencyProperty.Register(
            "TransportBarStyle", typeof(Style), typeof(RefAppPlayer), new PropertyMetadata(null));

        public static readonly DependencyProperty CustomControlPanelGridStyleProperty = DependencyProperty.Register(
            "CustomControlPanelGridStyle", typeof(Style), typeof(RefAppPlayer), new PropertyMetadata(null));

        public Style TransportBarButtonStyle
        {
            get { return (Style)this.GetValue(TransportBarButtonStyleProperty); }
            set { this.SetValue(TransportBarButtonStyleProperty, value); }
        }

        public Style TransportBarStyle
        {
            get { return (Style)this.GetValue(TransportBarStyleProperty); }
            set { this.SetValue(TransportBarStyleProperty, value); }
        }

        public Style CustomControlPanelGridStyle
        {
            get { return (Style)this.GetValue(CustomControlPanelGridStyleProperty); }
            set { this.SetValue(CustomControlPanelGridStyleProperty, value); }
        }
    }
}
