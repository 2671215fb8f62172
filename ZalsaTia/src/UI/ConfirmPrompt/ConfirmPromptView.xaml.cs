namespace ZalsaTia.UI.ConfirmPrompt
{
    public partial class ConfirmPromptView
    {
        /// <summary>
        /// Null when the view model is not a ConfirmPromptViewModel.
        /// </summary>
        private ConfirmPromptViewModel ConfirmPromptModel
        {
            get { return this.ViewModel as ConfirmPromptViewModel; }
        }

        public ConfirmPromptView()
        {
            this.InitializeComponent();

            // The view model gets the buttons directly, so it needs the view model available
            // during construction.
            this.ConfirmPromptModel.NavigationButton = this.NavigationButton;
            this.ConfirmPromptModel.ContinueButton = this.ContinueButton;
        }
    }
}
