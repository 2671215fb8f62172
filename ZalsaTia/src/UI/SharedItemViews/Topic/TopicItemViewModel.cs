/*
 * Presents one topic as a list item. Setting TopicModel copies its title and thumbnail into the
 * base item's display fields. The item command asks the media data provider to convert the topic's
 * video data, wraps each resulting media model as a content item view model and navigates to the
 * overflow page titled with the topic. Two items count as equal when both hold a topic with the
 * same title.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using ZalsaTia.Models.Topic;
using ZalsaTia.Services.Interfaces;
using GalaSoft.MvvmLight.Command;
using Microsoft.Xbox.Samples.Video.Common.InversionOfControl;
using Microsoft.Xbox.Samples.Video.Models;
using Microsoft.Xbox.Samples.Video.Services.Messages;
using Microsoft.Xbox.Samples.Video.UI;

namespace ZalsaTia.UI.SharedItemViews.Topic
{
    public class TopicItemViewModel : AlnebexItemViewModel, IEquatable<TopicItemViewModel>
    {
        private AlnebexTopicModel topicModel;
        public AlnebexTopicModel TopicModel
        {
            get
            {
                return this.topicModel;
            }

            set
            {
                // The value is read at once, so assigning null throws a NullReferenceException;
                // the title is copied to both VuiKey and Title.
                this.topicModel = value;
                this.VuiKey = value.Title;
                this.Thumbnail = value.Thumbnail;
                this.Title = value.Title;
            }
        }

        public override void OnDataSet()
        {
            base.OnDataSet();
        }

        public override ICommand ItemCommand
        {
            get
            {
                // A new command is built on every read, and it reads TopicModel when it runs
                // rather than when it is created.
                return new RelayCommand(() =>
                {
                    // Navigation happens only in the provider's callback; media models are mapped
                    // through SharedItemViewModelHelper in their original order.
                    IoC.Get<IAlnebexMediaDataProvider>().ConvertTopicVideoData(TopicModel.TopicVideoData, result =>
                    {
                        List<CoreViewModel> longlistViewModels =
                            result.MediaModels.Select(SharedItemViewModelHelper.GetContentItemViewModel).ToList();
                        var longListPageData = new Models.LongListPageData()
                        {
                            MoreOverflowTitle = Title,
                            List = longlistViewModels
                        };
                        this.MessengerInstance.Send(new NavigateToMessage(Pages.MoreOverflowPage, longListPageData));
                    });
                });
            }
        }

        public bool Equals(TopicItemViewModel other)
        {
            if (ReferenceEquals(null, other))
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // An item without a topic equals another item only when both are the same instance.
            return TopicModel != null && other.TopicModel != null &&
                   Equals(other.TopicModel.Title, TopicModel.Title);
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

            // Exact type check: an instance of a subclass never equals this type here, even with
            // the same title.
            if (obj.GetType() != typeof(TopicItemViewModel))
            {
                return false;
            }

            return Equals((TopicItemViewModel)obj);
        }

        public override int GetHashCode()
        {
            return TopicModel == null ? 0 : TopicModel.GetHashCode();
        }

        public static bool operator ==(TopicItemViewModel left, TopicItemViewModel right)
        {
            // This call resolves to the static object.Equals, which handles nulls and same
            // references and then calls the Equals(object) override above.
            return Equals(left, right);
        }

        public static bool operator !=(TopicItemViewModel left, TopicItemViewModel right)
        {
            return !Equals(left, right);
        }
    }
}
