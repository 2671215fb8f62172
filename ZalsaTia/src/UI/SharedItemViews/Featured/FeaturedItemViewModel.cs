/*
 * Item view model for a featured tile. Setting FeaturedModel copies the model's fields onto the
 * bindable properties, with a reduced set for medium tiles. ItemCommand looks up the full show or
 * episode by the featured Id through MediaDataProvider. In the callback, it navigates to the
 * series or program pivot page with the first result. The command then reports the tile's
 * analytics info. Two instances are equal when their featured models carry the same Id.
 */
using System;
using System.Windows.Input;

using GalaSoft.MvvmLight.Command;

using Microsoft.Xbox.Samples.Video.Common.DependencyInjection;
using Microsoft.Xbox.Samples.Video.Common.InversionOfControl;
using Microsoft.Xbox.Samples.Video.Models;
using Microsoft.Xbox.Samples.Video.Services.Messages;
using Microsoft.Xbox.Samples.Video.Services.ParentalControl;

using SeldaRel;
using ZalsaTia.Models;
using ZalsaTia.Models.Featured;
using ZalsaTia.Models.Show;
using ZalsaTia.Services.Interfaces;
using ZalsaTia.UI.SharedItemViews.Video;

namespace ZalsaTia.UI.SharedItemViews.Featured
{
    public class FeaturedItemViewModel : AlnebexItemViewModel, IEquatable<FeaturedItemViewModel>
    {
        private AlnebexFeaturedModel featuredModel;
        private Uri _largeTileImage;
        private Uri _smallTileImage;        
        private Uri _longListImage;
        

        public bool IsCarousel
        {
            get;
            set;
        }

        [Inject]
        public IParentalControlService ParentalControlService
        {
            get;
            set;
        }

        [Inject]
        public IAlnebexMediaDataProvider MediaDataProvider
        {
            get;
            set;
        }

        public AlnebexFeaturedModel FeaturedModel
        {
			get
			{
				return featuredModel;
			}
            set
            {
                this.featuredModel = value;
                // The value must not be null, because its members are read right after the field
                // is assigned.
                this.VuiKey = value.Title;
                this.Thumbnail = value.Thumbnail;

                // Medium tiles use the thumbnail as both tile images and leave Title, Subtitle,
                // LongListImage and IsCarousel as they were.
                if (value.Size == FeatureSize.MediumTile)
                {
                    this.LargeTileImage = value.Thumbnail;
                    this.SmallTileImage = value.Thumbnail;
                }
                else
                {
                    this.Title = value.Title;
                    this.Subtitle = value.Subtitle;
                    this.LargeTileImage = value.LargeTileImage;
                    this.SmallTileImage = value.SmallTileImage;
                    this.LongListImage = value.LongListImage;
                    this.IsCarousel = value.IsCarousel;
                }
            }
        }       

		public override void OnDataSet()
		{
			// Adds nothing beyond the base behaviour.
			base.OnDataSet();
		}

        public override ICommand ItemCommand
        {
			get
			{
                return new RelayCommand(() =>
                    {
                        // A VideoType other than Show or Episode starts no lookup, but the
                        // position is still tracked below.
                        if (this.FeaturedModel.VideoType == VideoType.Show)
                        {
                            MediaDataProvider.GetShowById(this.FeaturedModel.Id, result =>
                                {
                                    // MaxSize must be positive before element 0 is read; a null or
                                    // empty result leaves the user where they are.
                                    if (result != null && result.MaxSize > 0)
                                    {
                                        // A direct cast, so a result that is not an
                                        // AlnebexShowModel throws InvalidCastException.
                                        AlnebexShowModel show = (AlnebexShowModel)result.MediaModels[0];
                                        base.MessengerInstance.Send<NavigateToMessage>(new NavigateToMessage(Microsoft.Xbox.Samples.Video.Services.Messages.Pages.SeriesPivotPage, show));                                        
                                    }
                                });
                        }
                        else if (this.FeaturedModel.VideoType == VideoType.Episode)
                        {
                            MediaDataProvider.GetVideoByTitleId(this.FeaturedModel.Id, result =>
                                {
                                    if (result != null && result.MaxSize > 0)
                                    {
                                        EpisodeModel episode = (EpisodeModel)result.MediaModels[0];
                                        if (!this.IsDirectPlaybackEnabled)
                                        {
                                            base.MessengerInstance.Send<NavigateToMessage>(new NavigateToMessage(Microsoft.Xbox.Samples.Video.Services.Messages.Pages.ProgramPivotPage, episode));
                                        }
                                    }
                                });
                        }
                        
                        // Runs on every use of the command, after the lookup call returns,
                        // whatever the lookup finds.
                        this.TrackFeaturedPosition();
                    });
			}
        }

        public Uri LargeTileImage
        {
            get { return _largeTileImage; }
            set
            {
                _largeTileImage = value;
                RaisePropertyChanged("LargeTileImage");
            }
        }

        public Uri SmallTileImage
        {
            get { return _smallTileImage; }
            set
            {
                _smallTileImage = value;
                RaisePropertyChanged("SmallTileImage");
            }
        }       

        public Uri LongListImage
        {
            get { return _longListImage; }
            set
            {
                _longListImage = value;
                RaisePropertyChanged("LongListImage");
            }
        }
        
        #region IEquatable
        /// <summary>
        /// Equal when both are the same reference, or when both have a FeaturedModel with equal
        /// Ids. For example, two view models wrapping different model objects with Id "42" are
        /// equal. If either model is null, they are unequal unless they are the same reference.
        /// </summary>
        public bool Equals(FeaturedItemViewModel other)
        {
			if (ReferenceEquals(null, other))
			{
				return false;
			}
			if (ReferenceEquals(this, other))
			{
				return true;
			}
			return featuredModel != null && other.FeaturedModel != null && Equals(other.FeaturedModel.Id, FeaturedModel.Id);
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
			// An exact type match is required, so an instance of a derived type is never equal
			// here.
			if (obj.GetType() != typeof(FeaturedItemViewModel))
			{
				return false;
			}
			return this.Equals((FeaturedItemViewModel)obj);
		}

		public override int GetHashCode()
		{
			unchecked
			{
				// Hashes the Id alone, which is all that Equals compares.
				var result = FeaturedModel != null && FeaturedModel.Id != null ? FeaturedModel.Id.GetHashCode() : 0;
				return result;
			}
		}

		public static bool operator ==(FeaturedItemViewModel left, FeaturedItemViewModel right)
		{
			// Static object.Equals handles null first, so null == null is true and null == x is
			// false, and otherwise calls the virtual Equals above.
			return Equals(left, right);
		}

		public static bool operator !=(FeaturedItemViewModel left, FeaturedItemViewModel right)
		{
			return !Equals(left, right);
        }               
        #endregion

        /// <summary>
        /// Tracks the featured position for analytics
        /// Sends the tile's analytics info through the MVVM light messenger
        /// </summary>
        public void TrackFeaturedPosition()
        {
            // A null or empty AnalyticsInfo sends no message.
            if (!string.IsNullOrEmpty(this.AnalyticsInfo))
            {
                this.MessengerInstance.Send<ZalsaTia.Services.Messages.AnalyticsFeaturedPositionMessage>(new ZalsaTia.Services.Messages.AnalyticsFeaturedPositionMessage
                {
                    tileTitle = this.AnalyticsInfo,
                });
            }
        }
    }
}
