// Stand-in for Octane.Xamarin.Forms.VideoPlayer.VideoSource: the address of the video to play.
namespace Octane.Xamarin.Forms.VideoPlayer
{
    public class VideoSource
    {
        public string Uri { get; private set; }

        public static implicit operator VideoSource(string uri) => uri == null ? null : new VideoSource { Uri = uri };

        public override string ToString() => Uri;
    }
}
