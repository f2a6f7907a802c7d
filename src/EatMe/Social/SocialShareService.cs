/*
 * Collects share contents and shows them through the share dialog one at a time. Insert builds a
 * content's image URL, localized message and tracking URL from a subject and its sbyte arguments,
 * then adds it to a list. Prompt hands the most recently inserted content to the dialog
 * controller, removes it and sets pending. Further prompts are ignored until the dialog's Closed
 * event clears pending and prompts again. OnInitialized must run first, since it creates the list
 * and subscribes to that event.
 */
using EatMe.FishCollection;
using BranoVex.Util;
using System.Collections.Generic;
using UnityEngine;
using Debug = UnityEngine.Debug;

namespace EatMe.Social
{
	public class SocialShareService : Singleton<SocialShareService>
	{
		private List<SocialShareContent> contents;
		private bool pending;

		public bool HasContent 
		{
			get { return contents.Count > 0; }
		}

		public bool IsPending
		{
			get { return pending == true; }
		}

		protected override void OnInitialized()
		{
			contents = new List<SocialShareContent>();
			PopupController<SocialShareDialogController>.Instance.Closed += OnDialogClosed;
		}

		/// <summary>
		/// Each close shows the next stored content, so the list drains one dialog at a time until
		/// it is empty.
		/// </summary>
		private void OnDialogClosed()
		{
			pending = false;
			Prompt();
		}

		private const string FQDN = "s3-ap-southeast-1.amazonaws.com";

		private const string RegionUnlockedKey = "SocialShare_RegionUnlocked_{0}";
		private const string RegionUnlockedUrl = "https://app.adjust.com/ADJUST_TRACKER_REGION?campaign={0}";

		private const string FishUnlockedKey = "SocialShare_FishUnlocked_{0}";
		private const string FishUnlockedUrl = "https://app.adjust.com/ADJUST_TRACKER_FISH?campaign={0}";

		private const string FishRankUpEvolvedKey = "SocialShare_FishRankUp_Evolved";
		private const string FishRankUpNonEvolvedKey = "SocialShare_FishRankUp_NonEvolved";
		private const string FishRankUpUrl = "https://app.adjust.com/ADJUST_TRACKER_RANKUP?campaign={0}&adgroup={1}";

		private const string FishSkinPurchasedKey = "SocialShare_FishSkinPurchased";
		private const string FishSkinPurchasedUrl = "https://app.adjust.com/ADJUST_TRACKER_SKIN?campaign={0}&adgroup={1}";

		/// <summary>
		/// values[0] identifies the region or fish. The rank-up and skin subjects also read
		/// values[1], so they need at least two values. A subject with no case still adds a content
		/// that holds only the base image URL.
		/// </summary>
		public void Insert(SocialShareSubject subject, params sbyte[] values)
		{
			int fishRank = -1;

			SocialShareContent content = new SocialShareContent();
			content.ImageUrl = "https://assets.example/client-assets/social-sharing";

			switch (subject)
			{
				case SocialShareSubject.RegionUnlocked:
					content.ImageUrl += "/regions";
					content.ImageUrl += "/" + ToRegionFileName(values[0]);
					content.Message = SmartLocalization.LanguageManager.Instance.GetTextValue(string.Format(RegionUnlockedKey, values[0]));
					content.Url = string.Format(RegionUnlockedUrl, values[0]);
					break;

				case SocialShareSubject.FishUnlocked:
					content.ImageUrl += "/" + ToFishBucketName(values[0]);
					content.ImageUrl += "/unlocked.jpg";
					content.Message = SmartLocalization.LanguageManager.Instance.GetTextValue(string.Format(FishUnlockedKey, values[0]));
					content.Url = string.Format(FishUnlockedUrl, values[0]);
					break;

				case SocialShareSubject.FishRankUp:
					content.ImageUrl += "/" + ToFishBucketName(values[0]);
					content.ImageUrl += string.Format("/star-{0}.jpg", values[1]);

					FishSet fishSet = Singleton<FishCollectionService>.Instance.GetCollectedFish(values[0]);
					// values[1] is divided as an int, so FloorToInt receives a rank that is
					// already truncated: 7 gives rank 1 and 10 gives rank 2.
					fishRank = Mathf.FloorToInt(values[1] / 5);

					// A multiple of five marks a new evolution, so the message names the previous
					// evolution and the new one. For 10, those are evolutions 1 and 2.
					bool isNextRank = values[1] % 5 == 0;
					if (isNextRank)
					{
						content.Message = string.Format(SmartLocalization.LanguageManager.Instance.GetTextValue(FishRankUpEvolvedKey), fishSet.GetEvolutionInfo(fishRank - 1).Name, fishSet.GetEvolutionInfo(fishRank).Name);
					}
					else
					{
						content.Message = string.Format(SmartLocalization.LanguageManager.Instance.GetTextValue(FishRankUpNonEvolvedKey), fishSet.GetEvolutionInfo(fishRank).Name);
					}
					// The adgroup here is values[1] plus one, whereas the skin URL below uses
					// values[1] unchanged.
					content.Url = string.Format(FishRankUpUrl, values[0], values[1] + 1);
					break;

				case SocialShareSubject.FishSkinPurchased:
					content.ImageUrl += "/" + ToFishBucketName(values[0]);
					content.ImageUrl += string.Format("/skin-{0}.jpg", values[1]);

					fishSet = Singleton<FishCollectionService>.Instance.GetCollectedFish(values[0]);
					fishRank = Mathf.FloorToInt(values[1] / 5);

					content.Message = string.Format(SmartLocalization.LanguageManager.Instance.GetTextValue(FishSkinPurchasedKey), fishSet.GetEvolutionInfo(fishRank).Name);
					content.Url = string.Format(FishSkinPurchasedUrl, values[0], values[1]);
					break;
			}

			contents.Add(content);
		}

		/// <summary>
		/// The last element is taken, so contents come out newest first. waitForOthers chooses
		/// QueueShow over an immediate Show.
		/// </summary>
		public void Prompt(bool waitForOthers = true)
		{
			if (!HasContent)
			{
				Debug.Log("[SocialShareService] No more content!");
				return;
			}

			if (IsPending)
			{
				Debug.Log("[SocialShareService] Prompt pending.");
				return;
			}

			Debug.Log("[SocialShareService] Dialog prompted.");
			pending = true;

			int index = contents.Count - 1;
			PopupController<SocialShareDialogController>.Instance.SetContent(contents[index]);

			if (waitForOthers)
			{
				PopupController<SocialShareDialogController>.Instance.QueueShow();
			}
			else
			{
				PopupController<SocialShareDialogController>.Instance.Show();
			}

			// The content is removed only after it has been passed to the controller, and pending
			// stays true until the dialog closes.
			contents.RemoveAt(index);
		}

		private string ToRegionFileName(sbyte id)
		{
			switch (id)
			{
				case 1:
					return "chump-lake.jpg";

				case 2:
					return "ravaging-river.jpg";

				case 3:
					return "suicide-sea.jpg";

				case 4:
					return "frenzy-ocean.jpg";

				// An unknown id gives an empty name, so the image URL ends in "/regions/".
				default:
					return string.Empty;
			}
		}

		private string ToFishBucketName(sbyte id)
		{
			switch (id)
			{
				case 0: return "piranha";
				case 1: return "pufferfish";
				case 2: return "turtle";
				case 3: return "octopus";
				case 4: return "seahorse";
				case 5: return "blue-whale";
				case 6: return "shark";
				case 7: return "crab";
				case 8: return "angler";
				case 9: return "submarine";
				case 10: return "hippo";
				case 11: return "eel";
				case 12: return "clownfish";
				case 13: return "dolphin";
				case 14: return "swordfish";
				case 15: return "jellyfish";
				case 16: return "trump";
				case 17: return "kim";
				case 18: return "hitler";
				case 19: return "sadam";
				case 20: return "putin";
				// An unknown id gives an empty segment, so the URL has a double slash, as in
				// "//unlocked.jpg".
				default: return string.Empty;
			}
		}
	}
}
