/*
 * Base view model that adds a page title and subtitle to CoreViewModel. Each raises a
 * property-changed notification when set. When data is set, it takes VuiViewService from the IoC
 * container if no instance is held yet.
 */
using SeldaRel.Models;
using ZalsaTia.Models.Show;
using ZalsaTia.Models.Topic;
using ZalsaTia.Services.Messages;
using Microsoft.Xbox.Samples.Video.Common.InversionOfControl;
using Microsoft.Xbox.Samples.Video.Services;
using Microsoft.Xbox.Samples.Video.UI;
using System;

namespace ZalsaTia.UI
{
    public class AlnebexCoreViewModel : CoreViewModel
    {
        #region Members
        string pageTitle;
        string pageSubtitle;
        #endregion

        #region OnDataSet
        /// <summary>
        /// Resolves VuiViewService before the base OnDataSet runs, so the base work already sees
        /// the service. An instance assigned earlier is kept, not replaced.
        /// </summary>
        public override void OnDataSet()
        {
            if (VuiViewService == null)
            {
                VuiViewService = IoC.Get<IVuiViewService>();
            }

            // Base class should be called last
            base.OnDataSet();
        }
        #endregion OnDataSet

        #region PageTitle
        public String PageTitle
        {
            get { return pageTitle; }
            set
            {
                pageTitle = value;
                // The notification is raised on every set, even when the new title equals the old
                // one.
                RaisePropertyChanged("PageTitle");
            }
        }
        #endregion PageTitle

        #region PageSubtitle
        public String PageSubtitle
        {
            get { return pageSubtitle; }
            set
            {
                pageSubtitle = value;
                RaisePropertyChanged("PageSubtitle");
            }
        }
        #endregion PageSubtitle
    }
}
