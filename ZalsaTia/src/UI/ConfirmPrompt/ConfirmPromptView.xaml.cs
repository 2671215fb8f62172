/*
 * Code-behind that builds the view and then hands its navigation and continue buttons to the view
 * model. This needs the named buttons created by InitializeComponent and a ConfirmPromptViewModel
 * already set as ViewModel.
 */
namespace ZalsaTia.UI.ConfirmPrompt
{
    public partial class ConfirmPromptView
    {
        private ConfirmPromptViewModel ConfirmPromptViewModel
        {
            get { return this.ViewModel as ConfirmPromptViewModel; }
        }

        public ConfirmPromptView()
        {
            this.InitializeComponent();

            this.ConfirmPromptViewModel.NavigationButton = this.NavigationButton;
            this.ConfirmPromptViewModel.ContinueButton = this.ContinueButton;
        }
    }
}
