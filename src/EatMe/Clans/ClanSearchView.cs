using System;
using System.Collections.Generic;
using EatMe.Util;
using Calleza.Enums;
using Calleza.Packets;
using UnityEngine;
using UnityEngine.UI;

namespace EatMe.Clans
{
    /// <summary>
    /// Clan search panel: a name field, open/closed filters, the search button and the pooled
    /// result rows.
    /// </summary>
    public class ClanSearchView : BasicView
    {
        [SerializeField]
        private Text subjectValue;
        [SerializeField]
        private InputField nameField;
        [SerializeField]
        private Toggle openToggle;
        [SerializeField]
        private Toggle closedToggle;
        [SerializeField]
        private Text openLabel;
        [SerializeField]
        private Text closedLabel;
        [SerializeField]
        private Button searchButton;
        [SerializeField]
        private Text searchLabel;
        [SerializeField]
        private Text noResultLabel;
        [SerializeField]
        private Transform resultsParent;
        [SerializeField]
        private ClanSearchResultView resultViewTemplate;

        private List<ClanSearchResultView> resultViews = new List<ClanSearchResultView>();

        public event Action<string, ClanFilterOption> SearchButtonClicked;
        public event Action<ClanSearchResultEntryPD> JoinButtonClicked;

        /// <summary>
        /// Only open or only closed clans when just one filter is on; both or neither mean all.
        /// </summary>
        public ClanFilterOption Filter
        {
            get
            {
                if (openToggle.isOn == closedToggle.isOn)
                {
                    return ClanFilterOption.ALL;
                }
                return openToggle.isOn ? ClanFilterOption.OPEN : ClanFilterOption.CLOSED;
            }
        }

        private void Awake()
        {
            // The template only serves as the model of a row.
            resultViewTemplate.gameObject.SetActive(false);

            searchButton.onClick.AddListener(OnSearchButtonClicked);

            subjectValue.text = GetLocalization("Clan_Search_Subject");
            openLabel.text = GetLocalization("Clan_Open");
            closedLabel.text = GetLocalization("Clan_Close");
            searchLabel.text = GetLocalization("Clan_Search");
            noResultLabel.enabled = false;
        }

        /// <summary>
        /// Rows follow the server's order; spare rows are recycled for the next search.
        /// </summary>
        public void ShowResults(ClanSearchResultEntryPD[] clans)
        {
            for (int i = 0; i < Mathf.Max(clans.Length, resultViews.Count); i++)
            {
                if (i >= clans.Length)
                {
                    resultViews[i].Recycle();
                    continue;
                }

                if (i >= resultViews.Count)
                {
                    var view = Instantiate(resultViewTemplate);
                    view.transform.SetParent(resultsParent, false);
                    resultViews.Add(view);
                }

                // Copied so each row's handler keeps its own clan.
                var clan = clans[i];
                resultViews[i].SetClan(clan);
                resultViews[i].transform.SetSiblingIndex(i);
                resultViews[i].JoinClicked = () => OnJoinButtonClicked(clan);
            }

            noResultLabel.enabled = clans.Length == 0;
        }

        private void OnSearchButtonClicked()
        {
            if (SearchButtonClicked != null)
            {
                SearchButtonClicked(nameField.text, Filter);
            }
        }

        private void OnJoinButtonClicked(ClanSearchResultEntryPD clan)
        {
            if (JoinButtonClicked != null)
            {
                JoinButtonClicked(clan);
            }
        }
    }
}
