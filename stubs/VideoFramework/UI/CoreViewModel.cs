// Stand-in for the video framework's CoreViewModel (Microsoft.Xbox.Samples.Video.UI): the base of the app's view models. Only the type is used so far (the app's list data takes a callback over view models).
using GalaSoft.MvvmLight;

namespace Microsoft.Xbox.Samples.Video.UI
{
    /// <summary>
    /// The base of every view model.
    /// </summary>
    public class CoreViewModel : ViewModelBase
    {
    }
}
