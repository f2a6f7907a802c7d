/*
 * Fills one bonus row from a FishBonusInfo: icon, name and description, with locked bonuses shown
 * in gray and in the locked description colour.
 */
using UnityEngine;
using UnityEngine.UI;

using Calleza.Enums;

using BranoVex.Util;

using EatMe.FishCollection;

namespace EatMe.FishCollection
{
    public class BonusItemView : MonoBehaviour 
    {
        public Color LockedDescColor;
        public Color UnlockedDescColor;
        public Image BonusIcon;
        public Image BonusIconBG;
        public Text BonusName;
        public Text BonusDesc;

        public void UpdateBonusItem(FishBonusInfo info)
        {
            // A NONE bonus hides the row, but the fields below are still assigned.
            gameObject.SetActive(info.bonusType != BonusType.NONE);
            BonusIcon.sprite = GetIcon(info.bonusType);
            BonusName.text = info.BonusName;
            BonusDesc.text = info.BonusDesc;
            BonusDesc.color = info.IsLocked ? LockedDescColor : UnlockedDescColor;
            BonusIcon.color = info.IsLocked ? Color.gray : Color.white;
            BonusIconBG.color = info.IsLocked ? Color.gray : Color.white;
        }

        private Sprite GetIcon(BonusType type)
        {
            return Singleton<ResourcesService>.Instance.GetBonusIcon(type);
        }
    }   
}
