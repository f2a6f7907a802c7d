/*
 * Describes one skin of one fish: ids, plus a localized name and description looked up once in
 * Init, and ownership and price set afterwards. Name and Desc stay null until Init runs.
 */
using EatMe.Character;
using Calleza.Packets;
using SmartLocalization;

namespace EatMe.FishCollection
{
    public class FishSkinInfo
    {
        /// <summary>
        /// Reinterprets the numeric fish id as the FishType enum.
        /// </summary>
        public FishType FishType { get { return (FishType)fishId; } }
        public sbyte fishId { get; private set; }
        public sbyte skinId { get; private set; }
        public string Name { get; private set; }
        public string Desc { get; private set; }
        public bool Owned;
        public int Cost = -1;
        /// <summary>
        /// Cost -1 means no price. A skin is available when owned or once any price of zero or more
        /// is set, so a price of 0 counts.
        /// </summary>
        public bool IsAvailable { get { return Owned || Cost >= 0; } }

        public const string FISH_SKIN_DESC_KEY_FORMAT = "FishSkinDesc_{0}_{1}";
        public const string FISH_SKIN_NAME_KEY_FORMAT = "FishSkinName_{0}_{1}";

        public void Init(sbyte fishId, sbyte skinId)
        {
            this.fishId = fishId;
            this.skinId = skinId;
            // Keys are built from both ids, e.g. fish 3 and skin 1 give "FishSkinName_3_1".
            Name = LanguageManager.Instance.GetTextValue(string.Format(FISH_SKIN_NAME_KEY_FORMAT, fishId, skinId));
            Desc = LanguageManager.Instance.GetTextValue(string.Format(FISH_SKIN_DESC_KEY_FORMAT, fishId, skinId));
        }

        public void UpdateCost(int cost)
        {
            Cost = cost;
        }

        public void UpdateOwned(bool owned)
        {
            Owned = owned;
        }
    }
}
