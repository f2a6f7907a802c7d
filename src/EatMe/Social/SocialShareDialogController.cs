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

            // Share is subscribed before Hide: Closed prompts the next held content, which replaces
            // the shown one.
            View.AffirmativeClicked += Share;
            View.AffirmativeClicked += Hide;
            View.NegativeClicked += Hide;
            View.CloseButtonClicked += Hide;
            View.ImageDownloaded += OnImageDownloaded;
        }

        private void OnImageDownloaded(Texture2D texture)
        {
            // Sharing uses the texture downloaded for the shown dialog.
            cachedTexture = texture;
        }

        public void SetContent(SocialShareContent content)
        {
            this.content = content;
        }

        public override void Show()
        {
            // Cleared so that a tap before this dialog's image arrives cannot share the last one.
            cachedTexture = null;
            base.Show();
            // Applied once shown: the image download runs on the active dialog.
            View.Apply(content);
        }
        
        void Share()
        {
            // The image is sent as PNG, with the message and URL joined by one space. Until the
            // image has arrived, the text goes alone.
            if (cachedTexture == null)
                BranoVex.Share.Share.ShareText(content.Message + " " + content.Url);
            else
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
