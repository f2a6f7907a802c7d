using System;
using System.Collections.Generic;
using System.Linq;
using EatMe.Util;
using BranoVex.Util;
using Calleza.Packets;
using UnityEngine;
using UnityEngine.UI;

namespace EatMe.Clans
{
    /// <summary>
    /// Clan event log panel on the info page: one pooled text row per entry, newest first, and a
    /// button asking for older entries.
    /// </summary>
    public class ClanPastEventsView : BasicView
    {
        [SerializeField]
        private Text subjectValue;
        [SerializeField]
        private Text noEventLabel;
        [SerializeField]
        private Transform eventsParent;
        [SerializeField]
        private Text eventTextTemplate;
        [SerializeField]
        private Button moreButton;
        [SerializeField]
        private Text moreLabel;

        private List<Text> eventTexts = new List<Text>();

        public event Action MoreButtonClicked;

        /// <summary>
        /// The localized text of the event type is a format string taking the entry's name, e.g.
        /// "{0} joined the clan".
        /// </summary>
        private const string EVENT_KEY_FORMAT = "Clan_Event_{0}";
        private const string EVENT_FORMAT = "{0:dd/MM HH:mm}  {1}";

        private void Awake()
        {
            // The template only serves as the model of a row.
            eventTextTemplate.gameObject.SetActive(false);

            moreButton.onClick.AddListener(OnMoreButtonClicked);

            subjectValue.text = GetLocalization("Clan_Past_Events");
            moreLabel.text = GetLocalization("Clan_More_Events");
        }

        /// <summary>
        /// Redraws every row from the given entries, newest first; spare rows are hidden.
        /// </summary>
        public void ShowEvents(List<ClanEventLogEntryPD> events)
        {
            var sorted = events.OrderByDescending(e => e.timestamp).ToList();

            for (int i = 0; i < Mathf.Max(sorted.Count, eventTexts.Count); i++)
            {
                if (i >= sorted.Count)
                {
                    eventTexts[i].gameObject.SetActive(false);
                    continue;
                }

                if (i >= eventTexts.Count)
                {
                    var text = Instantiate(eventTextTemplate);
                    text.transform.SetParent(eventsParent, false);
                    eventTexts.Add(text);
                }

                var entry = sorted[i];
                eventTexts[i].text = string.Format(EVENT_FORMAT, DateUtil.GetDateTime(entry.timestamp), string.Format(GetLocalization(string.Format(EVENT_KEY_FORMAT, entry.eventType)), entry.name));
                eventTexts[i].transform.SetSiblingIndex(i);
                eventTexts[i].gameObject.SetActive(true);
            }

            noEventLabel.enabled = sorted.Count == 0;
        }

        private void OnMoreButtonClicked()
        {
            if (MoreButtonClicked != null)
            {
                MoreButtonClicked();
            }
        }
    }
}
