/*
 * Holds a page title, body text and link for an information page as plain settable strings.
 */
using System;

namespace ZalsaTia.Models
{
    public class InformationPageData
    {
        public String PageTitle { get; set; }
        public String InformationText { get; set; }
        public String InformationLink { get; set; }
    }
}
