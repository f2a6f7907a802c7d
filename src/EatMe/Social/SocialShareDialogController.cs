using EatMe.Scripts.Util;
using BranoVex.Share;
using BranoVex.Util;
using System;
using UnityEngine;

namespace EatMe.Social
{
    public class SocialShareDialogController : PopupViewController<SocialShareDialogController, SocialShareDialogView>
    {
        SocialShareContent content;
        Texture2D cachedTexture;

        public Action Closed;

        protected override void Awake()
        {
            base.Awake();

            // Hide is subscribed before Share, so the dialog closes, and Closed fires, before
            // sharing starts.
            View.AffirmativeClicked += Hide;
            View.AffirmativeClicked += Share;
            View.NegativeClicked += Hide;
            View.CloseButtonClicked += Hide;
            View.ImageDownloaded += OnImageDownloaded;
        }

        private void OnImageDownloaded(Texture2D texture)
        {
            // Sharing uses the last downloaded texture.
            cachedTexture = texture;
        }

        public void SetContent(SocialShareContent content)
        {
            this.content = content;
            View.Apply(content);
        }
        
        void Share()
        {
            // The image is sent as PNG, with the message and URL joined by one space.
            BranoVex.Share.Share.ShareImage(cachedTexture.EncodeToPNG(), content.Message + " " + content.Url);
        }

        public override void Hide()
        {
            base.Hide();
            // Closed runs after every hide, including the one the affirmative button triggers.
            if(Closed != null)
            {
                Closed.Invoke();
            }
        }
    }
}
