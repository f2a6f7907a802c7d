/*
 * Displays a share dialog's message and a downloaded image, and forwards its three button clicks
 * and the finished download as events. Apply sets the text and starts a coroutine that shows a
 * throbber while the image loads. When the load finishes, the coroutine swaps in a sprite built
 * from the texture and raises ImageDownloaded with it.
 */
using EatMe.Social;
using BranoVex.Util;
using System;
using System.Collections;
using UnityEngine;
using Debug = UnityEngine.Debug;
using UnityEngine.UI;

namespace EatMe.Social
{
	public class SocialShareDialogView : MonoBehaviour, IView
	{
		event Action affirmativeClicked;
		event Action negativeClicked;
		event Action closeButtonClicked;
		event Action<Texture2D> imageDownloaded;

		[SerializeField] private Text message;
		[SerializeField] private Image image;
		[SerializeField] private Image throbber;
		[SerializeField] private Button affirmativeButton;
		[SerializeField] private Button negativeButton;
		[SerializeField] private Button closeButton;

		public event Action AffirmativeClicked
		{
			add { affirmativeClicked += value; }
			remove { affirmativeClicked -= value; }
		}

		public event Action NegativeClicked
		{
			add { negativeClicked += value; }
			remove { negativeClicked -= value; }
		}

		public event Action CloseButtonClicked
		{
			add { closeButtonClicked += value; }
			remove { closeButtonClicked -= value; }
		}

		public event Action<Texture2D> ImageDownloaded
		{
			add { imageDownloaded += value; }
			remove { imageDownloaded -= value; }
		}

		/// <summary>
		/// Each button click goes to a private handler, which raises the matching event only if it
		/// has subscribers.
		/// </summary>
		private void Start()
		{
			affirmativeButton.onClick.AddListener(OnAffirmativeClicked);
			negativeButton.onClick.AddListener(OnNegativeClicked);
			closeButton.onClick.AddListener(OnCloseButtonClicked);
		}

		private void OnAffirmativeClicked()
		{
			if (affirmativeClicked != null)
			{
				affirmativeClicked();
			}
		}

		private void OnNegativeClicked()
		{
			if (negativeClicked != null)
			{
				negativeClicked();
			}
		}

		private void OnCloseButtonClicked()
		{
			if (closeButtonClicked != null)
			{
				closeButtonClicked();
			}
		}

		public void Apply(SocialShareContent content)
		{
			message.text = content.Message;
			// Each call starts its own download coroutine, so the message updates at once and the
			// image follows when it has loaded.
			StartCoroutine(DownloadImage(content.ImageUrl));
		}

		private IEnumerator DownloadImage(string url)
		{
			Debug.LogFormat("Downloading image from url: {0}", url);
			// The using block disposes the request once the texture has been taken and the event
			// has been raised.
			using (WWW www = new WWW(url))
			{
				// Hide image and show throbber
				image.enabled = false;
				throbber.gameObject.SetActive(true);
				yield return www;

				Texture2D texture2D = www.texture;
				// The rect spans the whole texture, for example Rect(0, 0, 256, 128) for a 256x128
				// image, and Vector2.zero puts the pivot at the bottom-left corner.
				image.sprite = Sprite.Create(texture2D, new Rect(0, 0, texture2D.width, texture2D.height), Vector2.zero);
				image.enabled = true;
				throbber.gameObject.SetActive(false);

				if (imageDownloaded != null)
				{
					imageDownloaded(texture2D);
				}
			}

		}
	}
}
