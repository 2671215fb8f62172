// Stand-in for the video framework's IVuiViewService (Microsoft.Xbox.Samples.Video.Services): the page's voice commands on the console's VUI bar.
using System.Collections.Generic;
using System.Windows.Input;

namespace Microsoft.Xbox.Samples.Video.Services
{
    /// <summary>
    /// The voice commands the current page adds to the VUI bar.
    /// </summary>
    public interface IVuiViewService
    {
        void RemoveAllCustomVuiCommands();

        void AddAllCustomVuiCommands(List<KeyValuePair<string, ICommand>> commands);

        void AddCustomVuiBarCommandAt(int index, bool isEnabled);

        void RemoveCustomVuiBarCommandAt(int index);
    }
}
