// Part of the phone stand-in: the screen of a common Android phone, in portrait.
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Telefone
{
    class InfoDoAparelho : DeviceInfo
    {
        public override Size PixelScreenSize => new Size(720, 1280);

        public override Size ScaledScreenSize => new Size(360, 640);

        public override double ScalingFactor => 2;
    }
}
