/*
 * Shares to Facebook through the Facebook SDK only when a user is logged in and the current access
 * token holds publish_actions; otherwise both calls do nothing.
 */
using System.Linq;
using Facebook.Unity;
using UnityEngine;

public class ShareFacebook
{
    public ShareFacebook()
    { }

    public static void ShareText(string message)
    {
        if (FB.IsLoggedIn && AccessToken.CurrentAccessToken.Permissions.Contains("publish_actions"))
        {
            FB.ShareLink(new System.Uri(Application.absoluteURL), "EatMe.io", message);
        }
    }

    public static void ShareImage(byte[] imageBytes, string message)
    {
        if (FB.IsLoggedIn && AccessToken.CurrentAccessToken.Permissions.Contains("publish_actions"))
        {
            // The PNG bytes go in a multipart field named image with file name screenshot.png, and
            // the caption goes in message; the form is posted to me/photos.
            var wwwForm = new WWWForm();
            wwwForm.AddBinaryData("image", imageBytes, "screenshot.png");
            wwwForm.AddField("message", message);

            FB.API("me/photos", HttpMethod.POST, ShareScreenShotCallBack, wwwForm);
        }
    }

    private static void ShareScreenShotCallBack(IGraphResult result)
    {
        // Only failures are logged; a successful upload produces no output.
        if (!string.IsNullOrEmpty(result.Error))
        {
            Debug.Log("Didn't succeeded");
        }
    }
}
