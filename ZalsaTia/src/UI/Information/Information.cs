using System.Net;
using System.Collections.Generic;
using System.Windows.Input;
namespace ZalsaTia.UI.Information
{
    /// <summary>
    /// Defines the Information view model.
    /// </summary>
    /// <seealso cref="Microsoft.Xbox.Samples.Video.UI.CoreViewModel" />
    public class InformationViewModel : AlnebexCoreViewModel
    {
        /// <summary>
        /// Called when the Data is set.
        /// </summary>
        public override void OnDataSet()
        {
            base.OnDataSet();

            // Data of any other type leaves the title, text and link unchanged.
            Models.InformationPageData info = Data as Models.InformationPageData;
            if (info != null)
            {
                PageTitle = info.PageTitle;
                // The text can carry HTML entities. They are decoded here because the view shows
                // plain text.
                InformationText = HttpUtility.HtmlDecode(info.InformationText);
                InformationLink = info.InformationLink;
            }
        }

        /// <summary>
        /// The back button command
        /// </summary>
        public ICommand BackButtonCommand
        {
            get
            {
                // The back command only posts a message. Navigation itself happens wherever
                // NavigateBackMessage is handled.
                return new GalaSoft.MvvmLight.Command.RelayCommand(() =>
                {
                    this.MessengerInstance.Send<Microsoft.Xbox.Samples.Video.Services.Messages.NavigateBackMessage>(new Microsoft.Xbox.Samples.Video.Services.Messages.NavigateBackMessage());
                });
            }
        }
        /// <summary>
        /// Gets or sets the message.
        /// </summary>
        /// <value>The message.</value>
        public string InformationText
        {
            get { return this.informationText; }
            set
            {
                this.informationText = value;
                RaisePropertyChanged("InformationText");
            }
        }
        /// <summary>
        /// Gets or sets the link.
        /// </summary>
        /// <value>The link.</value>
        public string InformationLink
        {
            get { return this.informationLink; }
            set
            {
                this.informationLink = value;
                RaisePropertyChanged("InformationLink");
            }
        }
        #region Field declarations

        /// <summary>
        /// The message
        /// </summary>
        private string informationText;

        private string informationLink;
        #endregion
    }

}

namespace ZalsaTia.UI.Information
{
    /// <summary>
    /// Large information view model
    /// </summary>
    public class LargeInformationViewModel : AlnebexCoreViewModel
    {
        /// <summary>
        /// Raised when the data is set.
        /// </summary>
        public override void OnDataSet()
        {
            base.OnDataSet();
            Models.LargeInformationPageData info = Data as Models.LargeInformationPageData;
            if (info != null)
            {
                // Loading is shown before the provider is called, because the text arrives through
                // a callback.
                IsLoading = true;
                PageTitle = info.PageTitle;
                info.LoadLargeInformationProvider(
                    (s) =>
                    {
                        // The callback may run off the UI thread, so both properties are set on
                        // the dispatcher.
                        BeginInvoke(() =>
                        {
                            IsLoading = false;
                            // The page data's own splitter decides how the large string is broken
                            // into pieces.
                            InformationTexts = info.BreakDownLargeString(s);
                        });
                    });
            }
            else
            {
                // Without suitable data nothing will load, so the loading indicator is turned off.
                IsLoading = false;
            }
        }
        /// <summary>
        /// The back button command
        /// </summary>
        public ICommand BackButtonCommand
        {
            get
            {
                return new GalaSoft.MvvmLight.Command.RelayCommand(() =>
                {
                    this.MessengerInstance.Send<Microsoft.Xbox.Samples.Video.Services.Messages.NavigateBackMessage>(new Microsoft.Xbox.Samples.Video.Services.Messages.NavigateBackMessage());
                });
            }
        }
        /// <summary>
        /// Gets or sets the information texts.
        /// </summary>
        /// <value>The information texts.</value>
        public List<string> InformationTexts
        {
            get { return this.informationTexts; }
            set
            {
                this.informationTexts = value;
                RaisePropertyChanged("InformationTexts");
            }
        }
        #region Field declarations

        /// <summary>
        /// The message
        /// </summary>
        private List<string> informationTexts;
        #endregion
    }
}
