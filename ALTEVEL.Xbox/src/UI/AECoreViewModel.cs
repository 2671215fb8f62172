/*
 * Abstract base view model for the app's pages. When a page's data is network view data, it stores
 * that data in a static property so every later page can read the network. It also tracks whether
 * the page is active across navigation, and it resets the voice grammar counter when a page is
 * left.
 */
using SeldaRel;
using ZalsaTia.Controls.Vui;
using ZalsaTia.Models;
using ZalsaTia.UI;
using Microsoft.Xbox.Controls;
using Microsoft.Xbox.Samples.Video.Services.Navigation;
using Microsoft.Xbox.Samples.Video.Common.InversionOfControl;
using Microsoft.Xbox.Samples.Video.Common.DependencyInjection;
using Microsoft.Xbox.Samples.Video.Services.Messages;
using System;
using System.Windows;
using System.Windows.Controls;
using ALTEVEL.Xbox.Models;
using ZalsaTia.UI.SharedItemViews;

namespace ALTEVEL.Xbox.UI
{
    abstract public class AECoreViewModel : ZalsaTia.UI.AlnebexCoreViewModel
    {
        /// <summary>
        /// Set true only after base.OnNavigatedTo has run, and set false before
        /// base.OnNavigatedFrom runs.
        /// </summary>
        new public bool IsActive { get; private set; }
        /// <summary>
        /// Static, so one value is shared by every view model. It keeps the last network data seen
        /// until another page overwrites it; the landing page sets it to null.
        /// </summary>
        public static AENetworkViewData NetworkViewData { get; protected set; }

        virtual public string WaitingForResultsTextMessage { get { return string.Empty; } }

        override public void OnDataSet()
        {
            // Data of any other type leaves the previously stored network data in place.
            if (Data is AENetworkViewData)
            {
                NetworkViewData = Data as AENetworkViewData;
            }
            base.OnDataSet();
        }

        public NetworkType GetNetworkType()
        {
            if (NetworkViewData != null)
            {
                return NetworkViewData.Network;
            }
            throw new NotImplementedException();
        }

        override public void OnNavigatedTo()
        {
            base.OnNavigatedTo();
            IsActive = true;
        }

        override public void OnNavigatedFrom()
        {
            // The grammar counter is reset before the page is marked inactive and before the base
            // teardown runs.
            VuiUtils.ResetVUIReservedGrammarCounter();
            IsActive = false;
            base.OnNavigatedFrom();
        }
	}
}
