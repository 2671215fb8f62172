// Stand-in for Silverlight's System.Windows.Controls.Primitives.ButtonBase and Controls.Button: a control that clicks (the console's A button) and runs its Command.
using System.Windows.Input;

namespace System.Windows.Controls.Primitives
{
    /// <summary>
    /// Clicks when the A button goes down on it (UIElement.RaiseGamePadButtonDown) while enabled:
    /// raises Click, then runs Command with CommandParameter when it can execute.
    /// </summary>
    public abstract class ButtonBase : ContentControl
    {
        public static readonly DependencyProperty CommandProperty = DependencyProperty.Register(
            "Command", typeof(ICommand), typeof(ButtonBase), null);

        public static readonly DependencyProperty CommandParameterProperty = DependencyProperty.Register(
            "CommandParameter", typeof(object), typeof(ButtonBase), null);

        protected ButtonBase()
        {
        }

        public event RoutedEventHandler Click;

        public ICommand Command
        {
            get { return (ICommand)this.GetValue(CommandProperty); }
            set { this.SetValue(CommandProperty, value); }
        }

        public object CommandParameter
        {
            get { return this.GetValue(CommandParameterProperty); }
            set { this.SetValue(CommandParameterProperty, value); }
        }

        protected virtual void OnClick()
        {
            if (this.Click != null)
            {
                this.Click(this, new RoutedEventArgs { OriginalSource = this });
            }

            ICommand command = this.Command;
            if (command != null && command.CanExecute(this.CommandParameter))
            {
                command.Execute(this.CommandParameter);
            }
        }

        internal override void OnGamePadButtonDownCore(GamePadButtonEventArgs e)
        {
            if (e.Button == GamePadButton.A && this.IsEnabled)
            {
                e.Handled = true;
                this.OnClick();
            }
        }
    }
}

namespace System.Windows.Controls
{
    public class Button : Primitives.ButtonBase
    {
        public Button()
        {
        }
    }

    public class ProgressBar : Control
    {
        public bool IsIndeterminate { get; set; }

        public double Value { get; set; }
    }
}
