/*
 * Backs the program pivot page for one episode. OnDataSet takes the episode from the navigation
 * data and publishes it as Program. The Back button hides the application when the app was
 * launched through a deep link, and goes back otherwise.
 */
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;

using Microsoft.Xbox.Samples.Video.Common.DependencyInjection;
using Microsoft.Xbox.Samples.Video.Common.InversionOfControl;
using Microsoft.Xbox.Samples.Video.Common.Resources;
using Microsoft.Xbox.Samples.Video.Models;
using Microsoft.Xbox.Samples.Video.Services.DeepLinking;
using Microsoft.Xbox.Samples.Video.Services.Messages;
using Microsoft.Xbox.Samples.Video.Services.ParentalControl;

using ZalsaTia.Models.Video;
using ZalsaTia.Services.Interfaces;
using Microsoft.Xbox.Samples.Video.Services;
using Microsoft.Xbox.Samples.Video.Services.Navigation;

namespace ZalsaTia.UI.ProgramPivot
{
	public class ProgramPivotViewModel : AlnebexCoreViewModel, Microsoft.Xbox.Samples.Video.Services.Navigation.IRefAppNavigationItem, Microsoft.Xbox.Samples.Video.Common.IDoNotRegister
	{
        private EpisodeModel program;

        [Inject]
        public IParentalControlService ParentalControlService
        {
            get;
            set;
        }

        [Inject]
        public IDeepLinkLaunchService LaunchService
        {
            get;
            set;
        }

        /// <summary>
		/// Episode shown on the page, taken from the navigation data
		/// </summary>		
        public EpisodeModel Program
		{
			get
			{
				return this.program;
			}

			set
			{
				this.program = value;
				// Raised on every set, even when the value is unchanged.
				this.RaisePropertyChanged("Program");
			}			
		}                

        public override void OnDataSet()
        {
            // Data that is not an EpisodeModel sets Program to null. Program is set before
            // base.OnDataSet runs.
            this.Program = this.Data as EpisodeModel;
            base.OnDataSet();
        }

        public override BackAction BackActionValue
        {
            get
            {
                // In AlnebexDeepLinkLaunchService this flag becomes true for any non-empty launch
                // string, including invalid ones.
                if (this.LaunchService.IsApplicationLaunchedDeepLinked)
                {
                    return BackAction.HideApplication;
                }

                return BackAction.GoBack;
            }
        }
    }
}
