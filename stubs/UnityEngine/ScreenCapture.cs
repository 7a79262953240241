// Stand-in for the renderer's screen capture (UnityEngine.ScreenCapture): nothing is rendered, so a capture is a
// blank, opaque white texture of the screen's size.
namespace UnityEngine
{
    public static class ScreenCapture
    {
        public static Texture2D CaptureScreenshotAsTexture()
        {
            var texture = new Texture2D(Screen.width, Screen.height, TextureFormat.RGBA32, false);
            texture.Fill(Color.white);
            return texture;
        }
    }
}
