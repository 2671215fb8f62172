using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Microsoft.Xbox.Samples.Video.Common;
using ZalsaTia.Models;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using Microsoft.Xbox.Samples.Video.Controls.GamePad;
using Microsoft.Xbox.Samples.Video.Services;
using Microsoft.Xbox.Samples.Video.Services.Messages;
using Microsoft.Xbox.Samples.Video.Services.Navigation;
using Microsoft.Xbox.Samples.Video.UI;

namespace ZalsaTia.UI.ConfirmPrompt
{
    public class ConfirmPromptViewModel : AlnebexCoreViewModel, IRefAppNavigationItem, IDoNotRegister
    {
		#region Data Bindings

		#region Visual States

		private const string NavigationActionStateName = "NavigationAction";
		private const string NormalActionStateName = "NormalAction";
		private const string ActionAndBackStateName = "ActionAndBack";

		#endregion

        public string ConfirmationTitle { get; set; }
        public string ConfirmationMessage { get; set; }
        public Action ActionOnConfirm { get; set; }

		#region Buttons

		public Button NavigationButton;
		public Button ContinueButton;

        public ICommand ContinueCommand
        {
            get
            {
                return new RelayCommand(() =>
				{
					// navigate
					this.ActionOnConfirm();
					// Data is assumed to be ConfirmationData here; any other Data throws on the
					// cast.
					if ((this.Data as ConfirmationData).ConfirmOption == ConfirmOptions.ActionAndBack)
						this.MessengerInstance.Send(new NavigateBackMessage());
				});
            }
        }

		public ICommand NavigationCommand
		{
			get 
			{
				return new RelayCommand(() =>
				{	
					//navigate
					this.ActionOnConfirm();
				});
			}
		}

        public ICommand CancelCommand
        {
            get
            {
                return new RelayCommand(() =>
                {
                    //navigate back
					this.MessengerInstance.Send(new NavigateBackMessage());
                });
            }
        }

		#endregion

		#endregion

		#region IAlnebexCore

		/// <summary>
		/// Gets the type of the UI Navigation element this item represents. If this View is LTC then this represents the type of UI element
		/// that should link to this page
		/// </summary>
		public override NavigationItemType LegendType
		{
			get { return NavigationItemType.PortraitLTC; }
		}

		/// <summary>
		/// Gets the BackAction for the Master Page when this View is loaded.
		/// </summary>
		public override BackAction BackActionValue
		{
			get 
			{ 
				// return custom action 
				if (this.CustomBackAction != null)
					return BackAction.Custom;

				// return default back
				return BackAction.BackOnly;
			}
			protected set { base.BackActionValue = value; }
		}

		public override Action CustomBackAction
		{
			get 
			{
				// A Data that is not ConfirmationData makes the 'as' cast null, and reading
				// BackAction then throws.
				if (this.Data != null && (this.Data as ConfirmationData).BackAction != null)
					return (this.Data as ConfirmationData).BackAction;

				return null;
			}
			set { base.CustomBackAction = value; }
		}


		#endregion

		#region OnDataSet

		public override void OnDataSet()
		{
			var navigationAction = false;

			// parse data
			ConfirmationData confirmData = this.Data as ConfirmationData;
			if (confirmData != null)
			{
				this.ConfirmationTitle = confirmData.Title;
				this.ConfirmationMessage = confirmData.Message;
				this.ActionOnConfirm = confirmData.ActionOnConfirm;
				var option = confirmData.ConfirmOption;
                this.SetButtonState(option);
				if (option == ConfirmOptions.NavigationAction)
					navigationAction = true;
			}

			// 1. For NavigationAction, the NavigationButton will be the only button and will navigate forward to something
			// in that case, just call navigate
			if (navigationAction)
				return;

			// otherwise, normal flow (only other thing is the NormalAction, which has a confirm and a cancel button)
			base.OnDataSet ();

			this.PageTitle = "";
		}

		private void SetButtonState(ConfirmOptions option)
		{
			switch(option)
			{
				case ConfirmOptions.NavigationAction:
					// show left button only
					this.CurrentVisualStateName = NavigationActionStateName;
					// Focus is queued to run after the visual state change, so the button is
					// showing when it gets focus.
					base.BeginInvokeAtEndOfQueue(() => GamePadFocusManager.FocusOn(this.NavigationButton));
					break;

				case ConfirmOptions.ActionAndBack:
				case ConfirmOptions.ActionWithBackNavigation:
					// show right button only
					this.CurrentVisualStateName = ActionAndBackStateName;
					break;

				case ConfirmOptions.NormalAction:
					// No GamePamFocus call, so the buttons aren't selected
					this.CurrentVisualStateName = NormalActionStateName;
					break;
                    
				// default behavior
				default:
					this.CurrentVisualStateName = NormalActionStateName;
					break;
			}
		}

        #endregion
    }
}
