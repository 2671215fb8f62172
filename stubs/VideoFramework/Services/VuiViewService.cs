// Stand-in for the video framework's VuiViewService (Microsoft.Xbox.Samples.Video.Services): keeps the current page's custom voice commands and which of them the VUI bar shows (no Kinect is attached, so nothing is spoken).
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;

namespace Microsoft.Xbox.Samples.Video.Services
{
    /// <summary>
    /// The page's custom voice commands, by slot, and the slots shown on the VUI bar.
    /// </summary>
    public class VuiViewService : IVuiViewService
    {
        private readonly List<KeyValuePair<string, ICommand>> commands = new List<KeyValuePair<string, ICommand>>();
        private readonly SortedSet<int> shown = new SortedSet<int>();

        /// <summary>
        /// The voice commands shown on the bar, in slot order.
        /// </summary>
        public IList<KeyValuePair<string, ICommand>> ShownCommands
        {
            get { return shown.Where(i => i < commands.Count).Select(i => commands[i]).ToList(); }
        }

        public void RemoveAllCustomVuiCommands()
        {
            commands.Clear();
            shown.Clear();
        }

        public void AddAllCustomVuiCommands(List<KeyValuePair<string, ICommand>> commands)
        {
            this.commands.AddRange(commands);
        }

        public void AddCustomVuiBarCommandAt(int index, bool isEnabled)
        {
            shown.Add(index);
        }

        public void RemoveCustomVuiBarCommandAt(int index)
        {
            shown.Remove(index);
        }
    }
}
