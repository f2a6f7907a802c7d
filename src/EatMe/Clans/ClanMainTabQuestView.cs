/*
 * Owns the quest tab's grid of QuestItemView rows, indexed by slot id. A slot is reused when it
 * already exists and appended from the prefab otherwise, and it shows either a locked page or
 * quest details. Award-info clicks on any row are passed up as a tooltip request.
 */
using System;
using System.Collections.Generic;
using EatMe.Util;
using EatMe.Tutorial;
using EatMe.Mission;
using BranoVex.Util;
using UnityEngine;
using Calleza.Enums;

namespace EatMe.Clans
{
    public class ClanMainTabQuestView : BasicView
    {
        public event Action<LobbyTutorialAction> OnRequestQuestTooptipEvent;

        public GameObject grid;
        public QuestItemView prefab;
        public CanvasGroup loadingView;

        /// <summary>
        /// Created in Awake; the list index is treated as the slot id.
        /// </summary>
        private List<QuestItemView> questViews;

        public ClanMainTabQuestView()
        {}
        
        void Awake()
        {
            this.questViews = new List<QuestItemView>();
        }
        
        void OnRequestQuestTooptip(LobbyTutorialAction action)
        {
            if (this.OnRequestQuestTooptipEvent != null) OnRequestQuestTooptipEvent(action);
        }

        public void CreateNewQuestSlot(int slotId, sbyte unlockLevel)
        {
            // An existing row is reused, e.g. 3 rows and slot 1 shows the locked page on row 1. A
            // new row is appended at the end, so it matches slotId only when slots arrive in order
            // without gaps.
            if (slotId < this.questViews.Count) {
                this.questViews[slotId].ShowLockedPage(unlockLevel);
            } else {
                QuestItemView viewModel = this.grid.InstantiatePrefabInChildren<QuestItemView>(this.prefab);
                viewModel.OnAwardInfoClickedEvent += OnRequestQuestTooptip;
                viewModel.ShowLockedPage(unlockLevel);
                this.questViews.Add(viewModel);
            }
        }

        public void CreateNewQuestSlot(ClanQuest quest)
        {
            if (quest.slotId < this.questViews.Count)
            {
                this.questViews[quest.slotId].UpdateQuestItem(quest);
            }
            else
            {
                QuestItemView viewModel = this.grid.InstantiatePrefabInChildren<QuestItemView>(this.prefab);
                viewModel.OnAwardInfoClickedEvent += OnRequestQuestTooptip;
                viewModel.UpdateQuestItem(quest);
                this.questViews.Add(viewModel);
            }
        }

        /// <summary>
        /// Expects the slot's row to exist already; it does not create one.
        /// </summary>
        public void UpdateQuestSlot(ClanQuest quest)
        {
            this.questViews[quest.slotId].UpdateQuestItem(quest);
        }

        public void ShowLoadingView(bool flag) {
            SetCanvasGroupActive(this.loadingView, flag);
        }
    }
}
