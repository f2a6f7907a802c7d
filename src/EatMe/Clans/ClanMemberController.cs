/*
 * Binds one ClanMember to a row view. It subscribes to the member's update and removal events,
 * refreshes or hides the row, and raises OnMemberUpdated so a parent can react. Clicks on the row
 * report the member's id and name. A member set while the view is unloaded is rendered when
 * LoadView runs.
 */
using EatMe.Util;
using System;
using UnityEngine;

namespace EatMe.Clans {
    public class ClanMemberController : BasicController<ClanMemberView> {
        public event Action<long, string> OnMemberClicked;
        public event Action OnMemberUpdated;

        /// <summary>
        /// A controller counts as removed once its member has been detached, either by removal or
        /// before any SetMember.
        /// </summary>
        public bool IsRemoved {
            get { return this.memberInfo == null; }
        }

        /// <summary>
        /// Returns -1 for a removed row.
        /// </summary>
        public int Trophies {
            get { return this.memberInfo != null && !this.IsRemoved ? this.memberInfo.trophies : -1; }
        }

        ClanMember memberInfo;

        public override void Initialize() {
            base.Initialize();
        }

        internal override void LoadView() {
            base.LoadView();
            this.View.OnHitBoxClickedEvent += this.OnHitBoxClicked;

            // Renders a member assigned while no view existed.
            if(this.memberInfo != null)
                this.OnMemberUpdate();
        }

        internal override void UnloadView() {
            this.View.OnHitBoxClickedEvent -= this.OnHitBoxClicked;
            base.UnloadView();
        }

        void OnHitBoxClicked() {
            if(this.OnMemberClicked != null) {
                this.OnMemberClicked(this.memberInfo.playerId, this.memberInfo.playerName);
            }
        }

        /// <summary>
        /// Detaches both handlers before dropping the reference, so the old member's events stop
        /// reaching this controller.
        /// </summary>
        void UnresigterMemberInfo() {
            if(this.memberInfo != null) {
                this.memberInfo.OnMemberRemoved -= this.OnMemberRemove;
                this.memberInfo.OnMemberUpdated -= this.OnMemberUpdate;
                this.memberInfo = null;
            }
        }

        public void SetMember(ClanMember member) {
            // Any previous member is detached first, so reassigning a row leaves one set of
            // subscriptions.
            this.UnresigterMemberInfo();
            
            this.memberInfo = member;
            this.memberInfo.OnMemberRemoved += this.OnMemberRemove;
            this.memberInfo.OnMemberUpdated += this.OnMemberUpdate;

            this.OnMemberUpdate();
        }

        public void SetOrder(int index) {
            if(this.View != null)
                this.View.SetSiblingIndex(index);
        }

        /// <summary>
        /// Hides the row instead of destroying it; the parent is notified only when a view exists.
        /// </summary>
        void OnMemberRemove() {
            this.UnresigterMemberInfo();

            if(this.View != null) {
                this.View.SetActive(false);
                if(this.OnMemberUpdated != null) {
                    this.OnMemberUpdated();
                }
            }
        }

        /// <summary>
        /// With no view, nothing happens and no event is raised; LoadView calls this again once the
        /// view exists.
        /// </summary>
        void OnMemberUpdate() {            
            if(this.View != null) {
                this.View.SetActive(true);
                this.View.UpdateMember(this.memberInfo);
                if(this.OnMemberUpdated != null) {
                    this.OnMemberUpdated();
                }
            }
        }
    }
}
