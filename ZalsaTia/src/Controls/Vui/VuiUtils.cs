using Microsoft.Xbox.Controls;
using Microsoft.Xbox.Samples.Video.Services.VuiApp;
using System;

namespace ZalsaTia.Controls.Vui
{
    /// <summary>
    /// Helpers for voice-command labels and for checking whether the voice bar is available.
    /// </summary>
    public class VuiUtils
    {
        // copy from global vui app service
        public const string XBOX_RESERVED_GRAMMAR = "xbox";
        public const string KINECT_RESERVED_GRAMMAR = "kinect";
        public const string BING_RESERVED_GRAMMAR = "bing";

        static private uint vuiReservedGrammarCounter = 0;

        /// <summary>
        /// vui label cannot have a reserved grammar word
        /// copy from GloabalVuiService
        /// </summary>
        /// <param name="vui"></param>
        /// <returns></returns>
        public static string EditVUIStringForReservedGrammar(string vui)
        {
            // edit vui command if command has reserved grammar
            if (!String.IsNullOrEmpty(vui) && VuiUtils.ContainsReservedGrammar(vui))
            {
                // give each one a unique one
                vuiReservedGrammarCounter++;
                // The counter is static and shared by every caller, so the numbering runs across
                // all lists until a reset.
                vui = "Item " + vuiReservedGrammarCounter;
            }
            return vui;
        }

        public static void ResetVUIReservedGrammarCounter()
        {
            vuiReservedGrammarCounter = 0;
        }

        /// <summary>
        /// If vui enabled and VuiBar available
        /// </summary>
        static public bool IsVuiBarAvailable
        {
            get { return GlobalVuiAppService.SupportVuiService && VuiBar.Current != null; }
        }

        /// <summary>
        /// Case-insensitive substring match, so "Xboxing" matches too. Throws on null input.
        /// </summary>
        public static bool ContainsReservedGrammar(string vui)
        {
            bool contains = false;
            if ((vui.ToLower().Contains(XBOX_RESERVED_GRAMMAR.ToLower()))
                || (vui.ToLower().Contains(KINECT_RESERVED_GRAMMAR.ToLower()))
                || (vui.ToLower().Contains(BING_RESERVED_GRAMMAR.ToLower())))
            {
                contains = true;
            }

            return contains;
        }
    }
}
