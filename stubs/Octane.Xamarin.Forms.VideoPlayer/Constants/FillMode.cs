// Stand-in for Octane.Xamarin.Forms.VideoPlayer.Constants.FillMode.
namespace Octane.Xamarin.Forms.VideoPlayer.Constants
{
    public enum FillMode
    {
        Resize,
        ResizeAspect,
        ResizeAspectFill
    }
}
