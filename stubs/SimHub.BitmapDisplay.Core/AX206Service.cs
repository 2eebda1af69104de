// Stand-in for SimHub.BitmapDisplay.Core, the driver of the USB AX206 picture frame that the
// program uses as a customer display. No frame is attached on these machines: ConnectToScreen
// answers with an empty model name, so the program shows its QR codes in WindowShowQrBank.
namespace SimHub.BitmapDisplay.Core
{
    public class ConnectRequest
    {
    }

    public class ConnectionResult
    {
        public string ModelName { get; set; }
    }

    public class AX206Service
    {
        public int DisplayWidth { get; private set; } = 480;
        public int DisplayHeight { get; private set; } = 320;

        /// <summary>True while an image set by SetScreen is shown, false after WhiteScreen.</summary>
        public bool showimage { get; private set; }

        public ConnectionResult ConnectToScreen(ConnectRequest request)
        {
            return new ConnectionResult { ModelName = "" };
        }

        public void WhiteScreen()
        {
            showimage = false;
        }

        public void SetScreen(byte[] pixels)
        {
            showimage = pixels != null && pixels.Length > 0;
        }
    }
}
