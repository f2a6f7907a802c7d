using UnityEngine;

namespace BranoVex.Util
{
    public class ScreenShot
    {
        public ScreenShot()
        {
        }

        /// <summary>
        /// Reads the active render target, so call it once the frame has rendered; returns the full
        /// screen as PNG without alpha.
        /// </summary>
        public static byte[] TakeScreenShot()
        {
            // Create a texture the size of the screen, RGB24 format
            var width = Screen.width;
            var height = Screen.height;
            var tex = new Texture2D(width, height, TextureFormat.RGB24, false);

            // Read screen contents into the texture
            tex.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
            tex.Apply();
            return tex.EncodeToPNG();
        }
    }
}
