/*
 * Code-behind whose constructor builds the program overview view's controls from its XAML markup.
 */
using System.Windows.Controls;

namespace ZalsaTia.UI.ProgramOverview
{
    public partial class ProgramOverviewView : AlnebexCoreView
    {
        public ProgramOverviewView()
        {
            this.InitializeComponent();   
        }
    }
}
