/*
 * Launches Android's ACTION_SEND chooser through Unity's Java bridge, either for plain text or for
 * an image file with a caption. SetupSharing lazily builds the Java handles that both paths use.
 * These include one Intent that is kept and reused for every later share, so each call must reset
 * whatever an earlier call left on it. Images reach the receiving app as a FileProvider content
 * Uri with a temporary read grant, not as a raw file path.
 */
using System;
using UnityEngine;

namespace BranoVex.Share
{
    public class ShareAndroid
    {
        /// <summary>
        /// Each handle is created once on first use and kept in a static, so the Intent, the
        /// activity and the classes live for the rest of the process.
        /// </summary>
        private static AndroidJavaClass intentClass;
        private static AndroidJavaObject intentObject;
        private static AndroidJavaClass unityPlayer;
        private static AndroidJavaObject currentActivity;
        private static AndroidJavaClass uriClass;
        private static AndroidJavaClass fileProviderClass;

        public ShareAndroid()
        {

        }

        public static void ShareText(string message = "")
        {
            SetupSharing();
            intentObject.Call<AndroidJavaObject>("setType", "text/plain");

            // Drop the stream and read grant a previous image share left on the Intent.
            intentObject.Call("removeExtra", intentClass.GetStatic<string>("EXTRA_STREAM"));
            var grantRead = intentClass.GetStatic<int>("FLAG_GRANT_READ_URI_PERMISSION");
            // getFlags with the grant bit masked out keeps any other flags, because setFlags
            // replaces the whole flag set.
            intentObject.Call<AndroidJavaObject>("setFlags", intentObject.Call<int>("getFlags") & ~grantRead);

            intentObject.Call<AndroidJavaObject>("putExtra",
                intentClass.GetStatic<String>("EXTRA_TEXT"),
                message);

            // Call Application
            currentActivity.Call("startActivity", intentObject);
        }

        public static void ShareImage(string filePath, string message)
        {
            SetupSharing();
            // SetupSharing supplies the activity and Intent used below, and SetupSharingForImage
            // loads the FileProvider class that getUriForFile needs.
            SetupSharingForImage(filePath);

            var applicationContext = currentActivity.Call<AndroidJavaObject>("getApplicationContext");

            var file = new AndroidJavaObject("java.io.File", filePath);
            var packageName = applicationContext.Call<string>("getPackageName");

            // The authority is the package name plus .provider. A package a.b needs a FileProvider
            // declared in the manifest under a.b.provider, or getUriForFile fails.
            var authority = packageName + ".provider";

            var fileUri = fileProviderClass.CallStatic<AndroidJavaObject>("getUriForFile", applicationContext, authority, file);

            // The grant lets the app picked in the chooser read the content Uri. It stays on the
            // reused Intent until ShareText masks it out.
            var FLAG_GRANT_READ_URI_PERMISSION = intentObject.GetStatic<int>("FLAG_GRANT_READ_URI_PERMISSION");
            intentObject.Call<AndroidJavaObject>("addFlags", FLAG_GRANT_READ_URI_PERMISSION);

            intentObject.Call<AndroidJavaObject>("setAction",
                intentClass.GetStatic<string>("ACTION_SEND"));

            intentObject.Call<AndroidJavaObject>("setType", "image/jpeg");

            intentObject.Call<AndroidJavaObject>("putExtra",
                intentClass.GetStatic<string>("EXTRA_STREAM"),
                fileUri);

            intentObject.Call<AndroidJavaObject>("putExtra",
                intentClass.GetStatic<string>("EXTRA_TEXT"),
                message);

            currentActivity.Call("startActivity", intentObject);
        }
        private static void SetupSharingForImage(string destination)
        {
            if (uriClass == null)
                uriClass = new AndroidJavaClass("android.net.Uri");

            if (fileProviderClass == null)
                fileProviderClass = new AndroidJavaClass("android.support.v4.content.FileProvider");


        }
        private static void SetupSharing()
        {
            if (intentClass == null)
                intentClass = new AndroidJavaClass("android.content.Intent");

            // Make class if not there yet
            if (intentObject == null)
            {
                intentObject = new AndroidJavaObject("android.content.Intent");

                // Call setting to send
                intentObject.Call<AndroidJavaObject>(
                    "setAction",
                    intentClass.GetStatic<String>("ACTION_SEND"));

            }

            // Get Unity
            if (unityPlayer == null)
                unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");

            // Get Application
            if (currentActivity == null)
                currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
        }
    }
}
