/*
 * Shows a strip of hat entries that slides open and closed, and reports clicks on those entries
 * through HatClicked. Entry views are pooled in a list. Insert first looks for an entry with the
 * same hat id, then for any reusable entry, and only then instantiates the template. It then sets
 * the entry's lock state and rebinds its click callback. Expand and Collaspe tween the scroll
 * area's width with iTween, which calls SetWidth by name on each update and calls the start and
 * complete handlers that show or hide the collapse button. Show and Hide work through the
 * CanvasGroup, so the object stays active while hidden.
 */
using System;
using BranoVex.Util;
using System.Collections.Generic;
using Calleza.Enums;
using Calleza.Packets;
using UnityEngine;
using Vector2 = UnityEngine.Vector2;
using Debug = UnityEngine.Debug;
using UnityEngine.UI;
using EatMe.Util;
using EatMe.Tutorial;
using EatMe.UI.Bubble;
using EatMe.UI;

namespace EatMe.Clans
{

	public class ClanHatInventoryView : MonoBehaviour, IView, IGetLobbyTutorialAction
	{

		public BubbleMsgViewData msgDataForIntroHat;

		/// <summary>
		/// Found in Start, and needed by Expand to get the reference resolution, so Expand relies
		/// on Start having run.
		/// </summary>
		private CanvasScaler canvasScaler;

		[SerializeField]
		private CanvasGroup canvasGroup;
		[SerializeField]
		private Text subjectValue;

		[SerializeField]
		private RectTransform scroll;
		[SerializeField]
		private ScrollRect scrollRect;
		[SerializeField]
		private Text dontHaveAnyHatsLabel;
		[SerializeField]
		private Transform simpleHatsParent;
		[SerializeField]
		private GameObject simpleHatViewTemplate;
		[SerializeField]
		private Button expandButton;
		[SerializeField]
		private Button collaspeButton;

		public ClanSimpleHatView GetHat(short id)
		{
			return simpleHatViews.Find(v => v.id == id);
		}


		/// <summary>
		/// True while expanded; the expand button uses it to toggle.
		/// </summary>
		private bool isOn;
		private List<ClanSimpleHatView> simpleHatViews;

		public Action<short> HatClicked;


		private void Awake()
		{
			// Created in Awake so that Insert and GetHat can be used before Start.
			simpleHatViews = new List<ClanSimpleHatView>();
		}

		private void Start()
		{
			canvasScaler = transform.GetComponentInParent<CanvasScaler>();

			expandButton.onClick.AddListener( OnExpandButtonClicked );
			collaspeButton.onClick.AddListener( OnCollaspeButtonClicked );

			Collaspe();

		}

		protected void OnExpandButtonClicked()
		{
			if( isOn )
			{
				Collaspe();
			}
			else
			{
				Expand();
			}
		}

		protected void OnCollaspeButtonClicked()
		{
			Collaspe();
		}

		/// <summary>
		/// Recycled entries stay in the list, and Insert may pick them up again through IsReusable.
		/// </summary>
		public void Clear()
		{
			simpleHatViews.ForEach( v => {
				v.Recycle();
			} );

			dontHaveAnyHatsLabel.enabled = true;
		}

		public void Insert(short hatId, bool obtained = false)
		{
			// An id match wins over reuse, so a second Insert for the same hat updates that
			// entry's lock state.
			var view = simpleHatViews.Find( v => v.id == hatId );

			if( view == null )
			{
				view = simpleHatViews.Find( v => v.IsReusable );

				if( view == null )
				{
					GameObject go = Instantiate( simpleHatViewTemplate );
					go.transform.SetParent( simpleHatsParent, false );

					view = go.GetComponent<ClanSimpleHatView>();

					simpleHatViews.Add( view );
				}

				view.id = hatId;
			}
			else
			{
				Debug.LogFormat( "[Hat Inventory] Update Simple Hat. (Hat - ID: {0}, Obtained: {1})", hatId, obtained );
			}


			if( obtained )
			{
				view.Deblock();
			}
			else
			{
				view.Block();
			}

			view.Reuse();

			// Assigning the callback replaces any handler from the entry's earlier use, so a
			// reused entry reports only its new hat id.
			view.Clicked = () => {
				OnHatClicked(hatId);
			};

			dontHaveAnyHatsLabel.enabled = false;
		}

		/// <summary>
		/// Exactly the entries whose id matches are highlighted and all others are cleared; an
		/// unknown id leaves every entry unhighlighted.
		/// </summary>
		public void Highlight(short id)
		{
			foreach (var view in simpleHatViews)
			{
				bool match = view.id == id;

				if( match )
					view.Highlight();
				else
					view.Dehighlight();
			}
		}

		protected void OnHatClicked(short id)
		{
			if (HatClicked != null)
				HatClicked.Invoke( id );
		}

		public void Show()
		{
			canvasGroup.alpha = 1F;
			canvasGroup.interactable = true;
			canvasGroup.blocksRaycasts = true;
		}
		public void Hide()
		{
			canvasGroup.alpha = 0F;
			canvasGroup.interactable = false;
			canvasGroup.blocksRaycasts = false;
		}

		public LobbyTutorialAction GetLobbyTutorialAction(LobbyTutorialState state)
		{
		    // Only the hat-collection intro state produces an action, and it points at the expand
		    // button; every other state returns null.
		    if (state == LobbyTutorialState.INTRO_HAT_COLLECTION)
		    {
                return new LobbyTutorialAction(LobbyTutorialActionType.FORCE_INTRO, msgDataForIntroHat, state, null, expandButton.transform);
            }

		    return null;
		}

		[ContextMenu( "Expand" )]
		public void Expand()
		{
			isOn = true;

			scrollRect.horizontalNormalizedPosition = 0F;

			Vector2 reference = canvasScaler.referenceResolution;

			float screenRatio = (float)Screen.width / (float)Screen.height;

			// Despite its name this is the target width fed to SetWidth. For example, a reference
			// height of 720 on a 1920x1080 screen gives 720 * 1.778 = 1280, and subtracting 80 and
			// 60 leaves 1140.
			float height = reference.y * screenRatio;

			height -= 80F;
			height -= 60F;

			// Stopping first keeps a running tween from fighting the new one. Starting from the
			// current sizeDelta.x lets a reversal begin mid-animation.
			iTween.Stop( gameObject );
			iTween.ValueTo( gameObject, iTween.Hash( "from", scroll.sizeDelta.x, "to", height, "time", 0.5F, "easetype", iTween.EaseType.easeOutQuad, "onupdate", "SetWidth", "onstart", "OnExpandStarted" ) );
		}

		[ContextMenu( "Collaspe" )]
		public void Collaspe()
		{
			isOn = false;

			iTween.Stop( gameObject );
			// The collapse button is hidden only when the shrink completes, while expanding shows
			// it as soon as the tween starts.
			iTween.ValueTo( gameObject, iTween.Hash( "from", scroll.sizeDelta.x, "to", 0F, "time", 0.5F, "easetype", iTween.EaseType.easeOutQuad, "onupdate", "SetWidth", "oncomplete", "OnCollaspeCompleted" ) );
		}

		private void SetWidth(float value)
		{
			scroll.SetSizeWithCurrentAnchors( RectTransform.Axis.Horizontal, value );
		}
		private void SetHeight(float value)
		{
			scroll.SetSizeWithCurrentAnchors( RectTransform.Axis.Vertical, value );
		}

		private void OnExpandStarted()
		{
			collaspeButton.gameObject.SetActive( true );
		}

		private void OnCollaspeCompleted()
		{
			collaspeButton.gameObject.SetActive( false );
		}

	}

}
