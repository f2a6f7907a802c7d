/*
 * Forwards text and image shares to ShareAndroid; image bytes are first saved to disk and passed
 * on as a file path.
 */
using System;
using System.IO;
using UnityEngine;

namespace BranoVex.Share
{

    public static class Share
    {
        public static void ShareText(string message = "")
        {
            ShareAndroid.ShareText(message);
        }

        public static void ShareImage(byte[] textureData, string message)
        {
            ShareAndroid.ShareImage(WriteFileToDisk(textureData), message);
        }

        private static string WriteFileToDisk(byte[] texture)
        {
            // Named by local time to the second, so two shares within one second reuse and
            // overwrite one file.
            var path = Path.Combine(Application.persistentDataPath, DateTime.Now.ToString("yyyy-MMMM-dd-HHmmss")) + ".png";
            File.WriteAllBytes(path, texture);

            return path;
        }
    }
}
