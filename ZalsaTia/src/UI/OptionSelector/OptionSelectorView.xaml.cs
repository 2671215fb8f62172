using Microsoft.Xbox.Controls;
using Microsoft.Xbox.Input;
using System.Windows;

namespace ZalsaTia.UI.OptionSelector
{
    public partial class OptionSelectorView : AlnebexCoreView
    {
        public OptionSelectorView()
        {
            InitializeComponent();
            // The helper gets the option grid; nothing here keeps it.
            new GridFocusHelper(OptionGrid);
        }
    }
}
