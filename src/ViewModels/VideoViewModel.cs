/*
 * Plays a YouTube video in a player kept at 16:9 inside a parent layout. When the page appears,
 * the video id is taken from the URL, YoutubeExplode supplies the first muxed stream, and its URL
 * becomes VideoSource. A wait overlay is shown at that point and is hidden either on failure,
 * along with an error dialog, or when the player reports the Playing state. A repeating timer set
 * up in the constructor reads the parent's size once a second and updates Altura and Largura.
 */
using Octane.Xamarin.Forms.VideoPlayer;
using Octane.Xamarin.Forms.VideoPlayer.Constants;
using Octane.Xamarin.Forms.VideoPlayer.Events;
using System.Text.RegularExpressions;
using System.Linq;
using System;
using YoutubeExplode;
using YoutubeExplode.Videos.Streams;
using Xamarin.Forms;
using HoraDoEnem.Views;

namespace HoraDoEnem.ViewModels
{
    public class VideoViewModel : BaseViewModel
    {
        /// <summary>
        /// Starting size before the first timer tick; 178 by 100 is roughly 16:9.
        /// </summary>
        private double altura = 100;
        private double largura = 178;

        public double Altura
        {
            get => altura;
            set => SetProperty(ref altura, value);
        }
        public double Largura
        {
            get => largura;
            set => SetProperty(ref largura, value);
        }
        public System.Windows.Input.ICommand PlayerStateChangedCommand { get; }
        public System.Windows.Input.ICommand PageAppearingCommand { get; }

        string Url = "";

        public VideoViewModel(string Titulo, string Url, StackLayout VideoParent)
        {
            Title = Titulo;
            this.Url = Url;
            PlayerStateChangedCommand = new Command(OnPlayerStateChangedCommand);
            PageAppearingCommand = new Command(OnPageAppearingCommand);

            // Returning true keeps the callback repeating every second. Because it reads
            // VideoParent on each tick, a resize is picked up within a second.
            Device.StartTimer(TimeSpan.FromMilliseconds(1000), () =>
            {
                double width = VideoParent.Width;
                // Fits to width first, then to height if the result is too tall. For a 360 by 150
                // parent, the height is 202.5, which is over 150, so the height becomes 150 and
                // the width 150 / 9 * 16 ≈ 266.7.
                double height = width / 16 * 9;
                if (height > VideoParent.Height)
                {
                    height = VideoParent.Height;
                    width = height / 9 * 16;
                }
                // Altura and Largura are assigned only when the computed value differs from the
                // current one.
                if (Altura != height)
                {
                    Altura = height;
                }
                if (Largura != width)
                {
                    Largura = width;
                }
                return true;
            });
        }

        VideoSource videoSource;
        public VideoSource VideoSource
        {
            get => videoSource;
            set => SetProperty(ref videoSource, value);
        }

        async void OnPageAppearingCommand(object obj)
        {
            await AguardarPage.Show("Aguarde um momento");

            MuxedStreamInfo streamInfo = null;

            var regex = @"^.*((youtu.be\/)|(v\/)|(\/u\/\w\/)|(embed\/)|(watch\?))\??v?=?([^#&?]*).*";

            var match = Regex.Match(Url, regex);

            string id = "";
            // Only an 11-character capture is treated as a video id; anything else leaves
            // streamInfo null.
            if (match.Success && match.Groups[7].Value.Length == 11)
            {
                id = match.Groups[7].Value;
                var youtube = new YoutubeClient();
                // A video that can't be reached leaves streamInfo null, so the message below shows.
                try
                {
                    var streamManifest = await youtube.Videos.Streams.GetManifestAsync(id);
                    // FirstOrDefault takes whichever muxed stream is listed first and gives null
                    // when there are none.
                    streamInfo = streamManifest.GetMuxedStreams().FirstOrDefault();
                }
                catch (Exception)
                {
                }
            }

            if (streamInfo != null)
            {
                // The wait overlay stays up here; OnPlayerStateChangedCommand hides it once
                // playback starts.
                VideoSource = streamInfo.Url;
            }
            else
            {
                await AguardarPage.Hide();
                await DialogoPage.Show("Não foi possível acessar o vídeo neste momento");
            }
        }

        async void OnPlayerStateChangedCommand(object obj)
        {
            // The parameter is cast directly to VideoPlayerStateChangedEventArgs; states other
            // than Playing are ignored.
            var state = ((VideoPlayerStateChangedEventArgs)obj).CurrentState;
            if (state == PlayerState.Playing)
            {
                await AguardarPage.Hide();
            }
        }
    }
}
