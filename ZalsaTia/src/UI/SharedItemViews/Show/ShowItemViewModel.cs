/*
 * Wraps a show model as an item view model. Setting ShowModel copies its display fields, the item
 * command navigates to the series pivot page for that show, and equality is decided by the show's
 * Id.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using ZalsaTia.Models.Show;
using GalaSoft.MvvmLight.Command;
using Microsoft.Xbox.Samples.Video.Common.DependencyInjection;
using Microsoft.Xbox.Samples.Video.Controls.GamePad;
using Microsoft.Xbox.Samples.Video.Services;
using Microsoft.Xbox.Samples.Video.Services.ParentalControl;
using Microsoft.Xbox.Samples.Video.Services.Messages;

namespace ZalsaTia.UI.SharedItemViews.Show
{
    public class ShowItemViewModel : AlnebexItemViewModel, IEquatable<ShowItemViewModel>
    {
        #region Inject Services

        [Inject]
        public IParentalControlService ParentalControlService { get; set; }

        #endregion

        #region Data Bindings

        /// <summary>
        /// Show model
        /// </summary>
        private AlnebexShowModel showModel;
        public AlnebexShowModel ShowModel
        {
            get { return this.showModel; }
            // Requires a non-null value, since its members are read right after the field is set;
            // VuiKey and Title both take the show's Title.
            set
            {
                this.showModel = value;
                this.VuiKey = value.Title;
                this.Thumbnail = value.Thumbnail;
                this.Title = value.Title;
                this.ShowName = value.GridTitle;
            }
        }

        #endregion

        public override void OnDataSet()
        {
            base.OnDataSet();
        }

        /// <summary>
        /// Directs to specific show page
        /// </summary>
        public override ICommand ItemCommand
        {
            // Builds a fresh command on each read; running it sends the stored show model with the
            // navigation message.
            get { return new RelayCommand(() => this.MessengerInstance.Send<NavigateToMessage>(new NavigateToMessage(Microsoft.Xbox.Samples.Video.Services.Messages.Pages.SeriesPivotPage, this.showModel))); }
        }

        #region IEquatable<ShowItemViewModel>

        public bool Equals(ShowItemViewModel other)
        {
            if (ReferenceEquals(null, other)) return false;
            if (ReferenceEquals(this, other)) return true;
            // Two items with the same show Id are equal; if either has no ShowModel, they are
            // equal only when they are the same reference.
            return (this.ShowModel != null && other.ShowModel != null && Equals(other.ShowModel.Id, this.ShowModel.Id));
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            // An exact type test, so an instance of a derived type never equals a
            // ShowItemViewModel.
            if (obj.GetType() != typeof(ShowItemViewModel)) return false;
            return Equals((ShowItemViewModel)obj);
        }

        public override int GetHashCode()
        {
            return showModel == null ? 0 : showModel.GetHashCode();
        }

        public static bool operator ==(ShowItemViewModel left, ShowItemViewModel right)
        {
            // object.Equals returns true for two nulls and false for one null; otherwise it calls
            // the Equals(object) override.
            return Equals(left, right);
        }

        public static bool operator !=(ShowItemViewModel left, ShowItemViewModel right)
        {
            return !Equals(left, right);
        }

        #endregion
    }
}
