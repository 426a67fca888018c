// Stand-in for Octane.Xamarin.Forms.VideoPlayer.Constants.PlayerState.
namespace Octane.Xamarin.Forms.VideoPlayer.Constants
{
    public enum PlayerState
    {
        Idle,
        Playing,
        Paused,
        Completed
    }
}
