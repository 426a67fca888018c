// Stand-in for Octane.Xamarin.Forms.VideoPlayer.VideoPlayer: there is no screen here, so it plays
// nothing; it reports Playing once a source is set with AutoPlay, and Paused on Pause().
using System;
using Octane.Xamarin.Forms.VideoPlayer.Constants;
using Octane.Xamarin.Forms.VideoPlayer.Events;
using Xamarin.Forms;

namespace Octane.Xamarin.Forms.VideoPlayer
{
    public class VideoPlayer : View
    {
        public static readonly BindableProperty SourceProperty =
            BindableProperty.Create(nameof(Source), typeof(VideoSource), typeof(VideoPlayer),
                propertyChanged: (b, o, n) => ((VideoPlayer)b).OnSourceChanged());

        public static readonly BindableProperty AutoPlayProperty =
            BindableProperty.Create(nameof(AutoPlay), typeof(bool), typeof(VideoPlayer), false);

        public static readonly BindableProperty FillModeProperty =
            BindableProperty.Create(nameof(FillMode), typeof(FillMode), typeof(VideoPlayer), FillMode.ResizeAspect);

        public VideoSource Source
        {
            get => (VideoSource)GetValue(SourceProperty);
            set => SetValue(SourceProperty, value);
        }

        public bool AutoPlay
        {
            get => (bool)GetValue(AutoPlayProperty);
            set => SetValue(AutoPlayProperty, value);
        }

        public FillMode FillMode
        {
            get => (FillMode)GetValue(FillModeProperty);
            set => SetValue(FillModeProperty, value);
        }

        PlayerState estadoAtual = PlayerState.Idle;

        // Raised at the end of a video; with nothing played here, it never comes.
        public event EventHandler Completed;

        public event EventHandler<VideoPlayerStateChangedEventArgs> PlayerStateChanged;

        public void Pause()
        {
            if (estadoAtual == PlayerState.Playing)
                MudarEstado(PlayerState.Paused);
        }

        void OnSourceChanged()
        {
            if (Source != null && AutoPlay)
                Device.BeginInvokeOnMainThread(() => MudarEstado(PlayerState.Playing));
        }

        void MudarEstado(PlayerState estado)
        {
            estadoAtual = estado;
            PlayerStateChanged?.Invoke(this, new VideoPlayerStateChangedEventArgs(estado));
        }
    }
}
