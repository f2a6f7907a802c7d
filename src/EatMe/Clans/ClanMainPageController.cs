/*
 * Builds the clan main page from two child controllers: a chat room and a tabbed info panel. Both
 * are created in Initialize and their view loading and unloading follow this controller's own.
 * Their requests are passed upward as this page's events. Activating the page asks ClansService to
 * subscribe to the listed clan data types, and it loads the view lazily the first time.
 */
using System;
using EatMe.Util;
using EatMe.Tutorial;
using Calleza.Enums;
using Calleza.Packets;
using BranoVex.Util;
using UnityEngine;
using UnityEngine.UI;

namespace EatMe.Clans
{
    public class ClanMainPageController : BasicController<ClanMainPageView>
    {
        public event Action OnRequestClanInfoEvent;
        public event Action OnRequestClanUpgradeEvent;

        private ClanChatRoomController chatroomController;
        private ClanMainTabInfoController tabInfoController;
        private ClanDataType[] subscribeTypes;

        public ClanMainPageController() {}

        public override void Initialize()
        {
            // Lists every clan data type this page shows; the whole set is sent to ClansService
            // each time the page is activated.
            this.subscribeTypes = new ClanDataType[]
            {
                ClanDataType.CHAT,
                ClanDataType.LEVEL,
                ClanDataType.ACTIVE_QUESTS,
                ClanDataType.ANNOUNCEMENT,
                ClanDataType.ONLINE_MEMBERS_CNT,
                ClanDataType.CLAN_BUFFS_DETAILS,
                ClanDataType.CLAN_STATS,
                ClanDataType.TROPHIES,
                ClanDataType.TICKET_REQUESTS,
                ClanDataType.JOIN_REQUESTS
            };

            this.chatroomController = new ClanChatRoomController();
            this.chatroomController.Initialize();
            this.chatroomController.OnRequestClanInfoEvent += OnRequestClanInfo;

            this.tabInfoController = new ClanMainTabInfoController();
            this.tabInfoController.Initialize();
            this.tabInfoController.OnRequestClanUpgradeEvent += OnRequestClanUpgrade;
        }

        internal override void LoadView()
        {
            base.LoadView();
            // Child views are parented under this page's transform, so the base view must be
            // loaded first.
            this.chatroomController.LoadView(this.View.GetTransform());
            this.tabInfoController.LoadView(this.View.GetTransform());
        }
        
        internal override void UnloadView()
        {
            // Skipped when no view is loaded, so unloading twice or before any load does nothing.
            if(this.View != null)
            {
                this.chatroomController.UnloadView();
                this.tabInfoController.UnloadView();
                base.UnloadView();
            }
        }
        
        public void SetActive(bool flag)
        {
            // The subscription is requested on every activation, including when the view is
            // already loaded.
            if(flag)
            {
                Singleton<ClansService>.Instance.RequestSubscribe(this.subscribeTypes);
            }

            if(this.View != null)
            {
                this.View.SetActive(flag);
            }
            else if(flag)
            {
                this.LoadView();
            }
        }

        public void SetParent(Transform parent)
        {
            if(this.View != null)
            {
                this.View.SetParent(parent);
            }
        }

        void OnRequestClanInfo()
        {
            if (this.OnRequestClanInfoEvent != null) OnRequestClanInfoEvent();
        }

        void OnRequestClanUpgrade()
        {
            if (this.OnRequestClanUpgradeEvent != null) OnRequestClanUpgradeEvent();
        }
    }
}
