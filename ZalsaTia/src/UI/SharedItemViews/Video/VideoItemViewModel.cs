/*
 * Item view model for one video or episode. Setting VideoModel fills the display fields and works
 * out IsBlocked from parental control. It also builds the air-date, duration and season/episode
 * texts. ItemCommand either opens the player with a one-item playlist or goes to the program pivot
 * page, depending on IsDirectPlaybackEnabled. IsLocked grants access to paywalled videos only when
 * the signed-in user's entitlements list the video's network. Equality is based on the video's Id
 * alone.
 */
using System;
using System.Collections.Generic;
using System.Windows.Input;

using GalaSoft.MvvmLight.Command;

using Microsoft.Xbox.Samples.Video.Common.InversionOfControl;
using Microsoft.Xbox.Samples.Video.Common.Resources;
using Microsoft.Xbox.Samples.Video.Services.DeepLinking;
using Microsoft.Xbox.Samples.Video.Services.Messages;
using Microsoft.Xbox.Samples.Video.Services.Navigation;
using Microsoft.Xbox.Samples.Video.Services.ParentalControl;
using Microsoft.Xbox.Samples.Video.Common.DependencyInjection;

using ZalsaTia.Helpers;
using ZalsaTia.Models.Video;
using System.Diagnostics.CodeAnalysis;

namespace ZalsaTia.UI.SharedItemViews.Video
{
    public class VideoItemViewModel : AlnebexItemViewModel, IEquatable<VideoItemViewModel>
	{
        public const string TitleAndShowNameState = "TitleAndShowNameState";
		public const string AllInfoState = "AllInfoState";
		public const string AllInfoExceptShowNameState = "AllInfoExceptShowNameState";
        public const string TitleAndSeasonEpisodeNoState = "TitleAndSeasonEpisodeNoState";

        private AlnebexEpisodeModel _videoModel;
        private string airDateText;
        private string durationText;
        private string seasonEpisodeNo;

        [Inject]
        public IParentalControlService ParentalControlService { get; set; }        

        public AlnebexEpisodeModel VideoModel
        {
            get
            {
                return this._videoModel;
            }
            set
            {
                // Assigned first, because UpdateAirDateAndDuration reads the field. The value must
                // not be null.
                this._videoModel = value;

                this.VuiKey = value.Title;
                this.Thumbnail = value.Thumbnail;
                this.Title = value.Title;
                this.IsBehindWall = value.IsBehindWall;
                // ParentalControlService must already be injected when VideoModel is set. Any
                // result other than Allow marks the item as blocked.
                this.IsBlocked = ParentalControlService.CheckContentAccessibility(value) != ContentRatingFilterType.Allow;
                this.ShowName = value.SeriesName;
                this.UpdateAirDateAndDuration();

                // SeasonEpisodeNo is set only when both numbers are positive, and cleared
                // otherwise, so a reused view model does not keep the previous episode's text.
                var videoModel = VideoModel as AlnebexVideoModel;
                // If the model is not an AlnebexVideoModel, the cast gives null and the label is
                // cleared. For example, season 2, episode 5 gives Format("SeasonEpisodeNo", 2, 5),
                // while season 0 gives null.
                if (videoModel != null && videoModel.SeasonNumber > 0 && videoModel.Number > 0)
                {
                    SeasonEpisodeNo = Localization.Format("SeasonEpisodeNo", videoModel.SeasonNumber, videoModel.Number);
                }
                else
                {
                    SeasonEpisodeNo = null;
                }
            }
        }

		public override void OnDataSet()
		{
            // Adds nothing beyond the base behaviour.
            base.OnDataSet();            
		}        

		private void UpdateAirDateAndDuration()
		{
			String dateText = String.Empty;
			// Air dates on or before 1970-01-01 count as unset and give empty text.
			DateTime defTime = new DateTime(1970, 1, 1);
			if (this._videoModel.AirDate > defTime)
			{
				dateText = Localization.Format("DateAired", this._videoModel.AirDate.ToString("MM/dd/yyyy"));
			}
			this.AirDateText = dateText;

			String durationTxt = String.Empty;
			// TotalSeconds is truncated to a whole number, so a duration of 0.9 seconds becomes 0
			// and yields empty text.
			if ((int)this._videoModel.Duration.TotalSeconds > 0)
			{
                durationTxt = Localization.Format("DurationLength", AlnebexMediaHelper.DurationToString(this._videoModel.Duration));
			}
			this.DurationText = durationTxt;                        
		}

        public string AirDateText
        {
            get
            {
                return this.airDateText;
            }
            set
            {
                this.airDateText = value;
                this.RaisePropertyChanged("AirDateText");
            }
        }

        public string DurationText
        {
            get
            {
                return this.durationText;
            }
            set
            {
                this.durationText = value;
                this.RaisePropertyChanged("DurationText");
            }
        }

        public string SeasonEpisodeNo
        {
            get
            {
                return seasonEpisodeNo;
            }
            set
            {
                this.seasonEpisodeNo = value;
                this.RaisePropertyChanged("SeasonEpisodeNo");
            }
        }

        public override ICommand ItemCommand
		{
			get
			{
                return new RelayCommand(() =>
					{
						if (this.IsDirectPlaybackEnabled)
						{
							// The player receives a collection whose current item and only entry
							// are this same VideoModel.
							base.MessengerInstance.Send<NavigateToMessage>(new NavigateToMessage(Pages.PlayerPage, new ZalsaTia.Models.AlnebexMediaContentCollectionModel { CurrentMediaContentModel = VideoModel, MediaContentModels = new List<Microsoft.Xbox.Samples.Video.Models.MediaContentModel> { VideoModel } }));
						}
						else
						{
							base.MessengerInstance.Send<NavigateToMessage>(new NavigateToMessage(Pages.ProgramPivotPage, VideoModel));
						}
					});
			}
		}

        public override bool IsLocked
        {
            get
            {
                // Videos not behind the wall are never locked.
                if (_videoModel.IsBehindWall)
                {
                    object networks = null;
                    // Looks up the user repository on every read. An authenticated user with a
                    // Properties map must be present.
                    if (IoC.Get<Microsoft.Xbox.Samples.Video.Services.Authentication.IAuthenticatedUserRepository>().AuthenticatedUser.Properties.TryGetValue("Networks", out networks))
                    {
                        Dictionary<string, Object> networkEntitlements = networks as Dictionary<string, Object>;
                        // Only the presence of the network as a key matters; its value is ignored.
                        // For example, Network "N1" is unlocked when Networks contains the key
                        // "N1".
                        if (networkEntitlements != null && networkEntitlements.ContainsKey(_videoModel.Network))
                        {
                            return false;
                        }
                    }

                    // Reached when the Networks entry is missing, is not a Dictionary<string,
                    // Object>, or lacks this network, so the video stays locked.
                    return true;                    
                }

                return false;
            }
        }
		#region IEquatable
		public bool Equals(VideoItemViewModel other)
		{
			if (ReferenceEquals(null, other))
			{
				return false;
			}
			if (ReferenceEquals(this, other))
			{
				return true;
			}
			// Two instances with different VideoModel objects but the same Id are equal; a null
			// model on either side makes them unequal.
			return VideoModel != null && other.VideoModel != null && Equals(other.VideoModel.Id, VideoModel.Id);
		}

		public override bool Equals(object obj)
		{
			if (ReferenceEquals(null, obj))
			{
				return false;
			}
			if (ReferenceEquals(this, obj))
			{
				return true;
			}
			// An exact type match is required, so an EpisodeItemViewModel is never equal to any
			// object through this override.
			if (obj.GetType() != typeof(VideoItemViewModel))
			{
				return false;
			}
			return Equals((VideoItemViewModel)obj);
		}

		public override int GetHashCode()
		{
			unchecked
			{
				// Hashes the Id alone, which is all that Equals compares.
				var result = VideoModel != null && VideoModel.Id != null ? VideoModel.Id.GetHashCode() : 0;
				return result;
			}
		}

		public static bool operator ==(VideoItemViewModel left, VideoItemViewModel right)
		{
			// Static object.Equals treats two nulls as equal and one null as unequal, and
			// otherwise calls the virtual Equals above.
			return Equals(left, right);
		}

		public static bool operator !=(VideoItemViewModel left, VideoItemViewModel right)
		{
			return !Equals(left, right);
        }
        #endregion
    }
}
