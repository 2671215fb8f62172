using System.Windows;
using System.Windows.Controls;
using Microsoft.Xbox.Samples.Video.UI;
using Microsoft.Xbox.Input;

namespace ZalsaTia.UI.Information
{
    /// <summary>
    /// The information view
    /// </summary>
    public partial class InformationView : AlnebexCoreView
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="InformationView"/> class.
        /// </summary>
        public InformationView()
        {
            // Loads the XAML-defined layout (LayoutRoot, InfoPane and back); named elements are
            // unset until this runs.
            this.InitializeComponent();
        }
    }
}
