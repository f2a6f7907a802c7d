/*
 * Top bar of the fish collection screen. Awake wires the back button and sets the localized owned
 * label, back clicks are relayed through OnBackClickedEvent, and the owned count is shown as
 * collected/total.
 */
using EatMe.Util;
using BranoVex.Util;
using System;
using SmartLocalization;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using EatMe.Scripts.GameData;

namespace EatMe.FishCollection
{
    public class FishCollectionTopBarView : BasicView
    {
        public Button backBtn;
        public TextMeshProUGUI evoOwnedCountText;
        public Text evoOwnedText;

        private const string OWNED_VALUE_FORMAT = "{0}/{1}";

        public event Action OnBackClickedEvent;

        private void Awake()
        {
            backBtn.onClick.AddListener(OnBackClicked);

            evoOwnedText.text = GetLocalization("collection_owned");
        }

        private void OnBackClicked()
        {
            if (OnBackClickedEvent != null)
                OnBackClickedEvent();
        }

        /// <summary>
        /// Writes the pair through OWNED_VALUE_FORMAT, so 3 of 10 evolutions shows as 3/10.
        /// </summary>
        public void UpdateTopBarEvolutionsCount(int collectedEvolutions, int totalEvolutions)
        {
            evoOwnedCountText.text = string.Format(OWNED_VALUE_FORMAT, collectedEvolutions, totalEvolutions);
        }
    }
}
