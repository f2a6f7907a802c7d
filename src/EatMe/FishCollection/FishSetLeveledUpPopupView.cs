/*
 * Shows the level-up popup contents: the fish icon, name and new level, plus a localized line
 * naming a world region when a region's required level equals the new level minus one. Each update
 * hides the level number and tweens the bonus transform to full scale. On completion it fades the
 * level in and, one more tween duration later, allows closing. Close clicks before then are
 * ignored; the first allowed click raises OnRequestCloseEvent, blocks further clicks and unloads
 * the fish icon.
 */
using System; 
using System.Linq;
using EatMe.Character;
using EatMe.Scripts.GameData;
using EatMe.Scripts.Util;
using EatMe.Util;
using Calleza.Enums;
using Calleza.Packets;
using BranoVex.Audio;
using BranoVex.Util;
using BranoVex.Util.TaskManager;
using SmartLocalization;
using UnityEngine;
using UnityEngine.UI;
using TMPro;


namespace EatMe.FishCollection
{
    public class FishSetLeveledUpPopupView : BasicView, IFishSetLeveledUpPopupView
    {
        public Transform bonusTrm;
        public FishIcon fishIcon;
        public Text fishName;
        public Text levelupText;
        public Text bonusDescText;
        public CanvasGroup bonusTextView;
        public TextMeshProUGUI levelText;
        public Button closeBtn;
        public float tweenTimeInSec;
        
        bool IsAllowClosePopup;

        const string UNLOCK_REGION_MSG_KEY = "UNLOCK_REGION_MSG";

        void Awake(){
            closeBtn.onClick.AddListener(OnCloseClicked);
            levelupText.text = LanguageManager.Instance.GetTextValue("FishSet_Levelup");
            SetCanvasGroupActive(bonusTextView, false);
        }

        void OnCloseClicked(){
            if (IsAllowClosePopup && OnRequestCloseEvent != null) {
                OnRequestCloseEvent();
                IsAllowClosePopup = false;
                fishIcon.UnloadFishIcon();
            }
        }

        public event Action OnRequestCloseEvent;

        public void UpdateFishSetData(FishSet collection, int level){
            // Reaching level 5, for example, looks up a region whose reqLevel is 4.
            WorldRegionData regionData = GetUnlockedRegion(level - 1);
            SetCanvasGroupActive(bonusTextView, (regionData != null));
            if (regionData != null) {
                bonusDescText.text = string.Format(GetLocalization(UNLOCK_REGION_MSG_KEY), GetLocalization(string.Format("REGION_NAME_{0}", regionData.regionId)));
            }
            fishIcon.SetFish(collection.FishType, 0, 0);
            fishName.text = collection.Name;
            levelText.text = level.ToString();
            IsAllowClosePopup = false;
            // A zero duration hides the level text at once, ready for the fade-in after the scale
            // tween.
            levelText.CrossFadeAlpha(0, 0, true);
            iTween.ScaleTo(bonusTrm.gameObject, iTween.Hash("time", tweenTimeInSec, "scale", Vector3.one, "easetype", iTween.EaseType.easeOutBack, "oncomplete", (Action)OnTweenComplete));
        }

        WorldRegionData GetUnlockedRegion(int level){
            // FirstOrDefault yields null when no region matches, which hides the bonus text; if
            // several regions share a reqLevel, the first in the data wins.
            return GameDataContainer.WorldRegionDatas.FirstOrDefault(region => region.reqLevel == level);
        }

        void OnTweenComplete(){
            levelText.CrossFadeAlpha(1, tweenTimeInSec, true);
            // The delay is in milliseconds: a tweenTimeInSec of 0.5 gives 500, the same length as
            // the fade, so closing is allowed once the level has faded in.
            MonoSingleton<UnityTaskManager>.Instance.AddTask(
                () => {
                    IsAllowClosePopup = true;
                }, 
                (long)(tweenTimeInSec * 1000)
            );
        }
    }
}
