// Stand-in for Silverlight's System.Windows.Media.Imaging.BitmapImage: an image by URI or stream; nothing is downloaded or decoded, so ImageOpened/ImageFailed never fire.
using System.IO;

namespace System.Windows.Media.Imaging
{
    [Flags]
    public enum BitmapCreateOptions
    {
        None = 0,
        DelayCreation = 2,
        IgnoreImageCache = 8,
        BackgroundCreation = 16,
    }

    public abstract class BitmapSource : ImageSource
    {
        public void SetSource(Stream streamSource)
        {
        }
    }

    public sealed class BitmapImage : BitmapSource
    {
        public BitmapImage()
        {
        }

        public BitmapImage(Uri uriSource)
        {
            this.UriSource = uriSource;
        }

        public event EventHandler<RoutedEventArgs> ImageOpened;

        public event EventHandler<ExceptionRoutedEventArgs> ImageFailed;

        public Uri UriSource { get; set; }

        public BitmapCreateOptions CreateOptions { get; set; }
    }
}
