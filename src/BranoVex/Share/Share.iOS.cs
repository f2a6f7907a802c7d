/*
 * Declares iOS share entry points with the same text and image signatures as ShareAndroid.
 */
namespace BranoVex.Share
{
    public class ShareIOS
    {
        public ShareIOS()
        {

        }

        public static void ShareText(string message = "")
        {
        }

        public static void ShareImage(string filePath, string message = "")
        {
        }
    }
}
