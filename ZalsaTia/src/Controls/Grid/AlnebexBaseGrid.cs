using System.Windows;
using ZalsaTia.Models;
using Microsoft.Xbox.Samples.Video.Common;
using Microsoft.Xbox.Samples.Video.Services.Messages;
using GalaSoft.MvvmLight.Messaging;
using Microsoft.Xbox.Samples.Video.Models;

namespace ZalsaTia.Controls.Grid
    {
    /// <summary>
    /// Sends LongListData to the overflow page instead of ItemsSource; MoreButtonCommand is no
    /// longer used.
    /// </summary>
    public abstract class AlnebexBaseGrid : BaseTileGrid
        {
        // More information on Control and Template authoring at http://go.microsoft.com/fwlink/?LinkId=234235.

        #region Dependency Properties

        public static readonly DependencyProperty LongListDataProperty =
           DependencyProperty.Register("LongListData", typeof(LongListPageData), typeof(AlnebexBaseGrid), new PropertyMetadata(null));

        #endregion

        #region CLR Properties

        public LongListPageData LongListData
           {
           get { return GetValue(LongListDataProperty) as LongListPageData; }
           set { SetValue(LongListDataProperty, value); }
           }

        #endregion


        public AlnebexBaseGrid(int maxItems) : base(maxItems)
            {          
            }

        /// <summary>
        /// Called when more button is clicked, can be overridden by the more button is none is provided
        /// </summary>
        protected override void OnMoreButtonAction()
        {
            // LongListData may be null if it was never bound; it is sent as is.
            var message = new NavigateToMessage(Pages.MoreOverflowPage, LongListData);
            Messenger.Default.Send(message);
        }
    }
    }
