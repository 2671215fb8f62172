/*
 * Abstract base for item view models shown as tiles or list entries. It exposes bindable display
 * fields whose setters raise PropertyChanged by name on every set, even when the value is
 * unchanged. Subclasses fill these fields when their model property is set, and supply
 * ItemCommand, the action taken when the item is chosen. IsLocked defaults to false, and
 * subclasses may override it with their own check.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Input;

using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;

using Microsoft.Xbox;
using Microsoft.Xbox.Samples.Video.Common.InversionOfControl;
using Microsoft.Xbox.Samples.Video.Common.Resources;
using Microsoft.Xbox.Samples.Video.Models;
using Microsoft.Xbox.Samples.Video.Services;
using Microsoft.Xbox.Samples.Video.Services.Authentication;
using Microsoft.Xbox.Samples.Video.Services.Messages;
using Microsoft.Xbox.Samples.Video.Services.ParentalControl;

using SeldaRel;
using ZalsaTia.Models.Featured;
using ZalsaTia.Models.Show;
using ZalsaTia.Models.Video;
using ZalsaTia.Services.Interfaces;
using ZalsaTia.UI.SharedItemViews.Video;

namespace ZalsaTia.UI.SharedItemViews
{
    public abstract class AlnebexItemViewModel : AlnebexCoreViewModel
    {
        private string _vuiKey;
        private Uri _thumbnail;
        private string _title;
        private string _subtitle;
        private string _showName;
        /// <summary>
        /// In VideoItemViewModel this flag decides whether choosing an item opens the player
        /// directly or goes to the program pivot page.
        /// </summary>
        private bool _isDirectPlaybackEnabled;
        /// <summary>
        /// VideoItemViewModel sets this from the parental control check whenever its model is set.
        /// </summary>
        private bool _isBlocked;
        private bool _isBehindWall;

		/// <summary>
		/// The shown subclasses return a new RelayCommand on every read.
		/// </summary>
		public abstract ICommand ItemCommand { get; }
        /// <summary>
        /// key for VUI purposes
        /// </summary>
        public string VuiKey
        {
            get { return _vuiKey; }
            set
            {
                _vuiKey = value;
                // The name passed to RaisePropertyChanged must match the property name exactly, or
                // bindings will not refresh.
                RaisePropertyChanged("VuiKey");
            }
        }

        public Uri Thumbnail
        {
            get { return _thumbnail; }
            set
            {
                _thumbnail = value;
                RaisePropertyChanged("Thumbnail");
            }
        }

        public string Title
        {
            get { return _title; }
            set
            {
                _title = value;
                RaisePropertyChanged("Title");
            }
        }

        public string Subtitle
        {
            get { return _subtitle; }
            set
            {
                _subtitle = value;
                RaisePropertyChanged("Subtitle");
            }
        }

        public string ShowName
        {
            get { return _showName; }
            set
            {
                _showName = value;
                RaisePropertyChanged("ShowName");
            }
        }

        public bool IsDirectPlaybackEnabled
        {
            get { return _isDirectPlaybackEnabled; }
            set
            {
                _isDirectPlaybackEnabled = value;
                RaisePropertyChanged("IsDirectPlaybackEnabled");
            }
        }

        public bool IsBlocked
        {
            get { return _isBlocked; }
            set
            {
                _isBlocked = value;
                RaisePropertyChanged("IsBlocked");
            }
        }

        public bool IsBehindWall
        {
            get { return _isBehindWall; }
            set
            {
                _isBehindWall = value;
                RaisePropertyChanged("IsBehindWall");
            }
        }

        public virtual bool IsLocked
        {
            // Base items are never locked; VideoItemViewModel overrides this with a paywall
            // entitlement check.
            get { return false; }
        }        

        /// <summary>
        /// optional property used to move data between views.
        /// </summary>
        public string PagedContentKey
        {
            // Plain auto-property without change notification.
            get;
            set;
        }

        public string AnalyticsInfo
        {
            // FeaturedItemViewModel sends this as the tile title for analytics, and only when it
            // is non-empty.
            get;
            set;
        }
    }
}
