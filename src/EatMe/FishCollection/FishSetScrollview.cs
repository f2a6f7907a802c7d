/*
 * Arranges 14 fish set views as a rotating carousel driven by a single angle. Reposition places
 * each view in x and z from that angle, sorts views by z to set draw order and scale, takes the
 * frontmost as the center and hides the rearmost. Drags and inertia turn pixel motion into
 * degrees; selection and the end of inertia tween the angle so an item snaps to the front. When
 * the center changes, nearby views are rebound to fish data through wrapped indices, so the fixed
 * ring of views cycles through the fish collection.
 */
using System.Collections;
using System.Collections.Generic;
using BranoVex.CustomScrollview;
using BranoVex.Util;
using EatMe.Character;
using EatMe.Tutorial;
using EatMe.UI.Bubble;
using System;
using System.Linq;
using UnityEngine;
using Debug = UnityEngine.Debug;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace EatMe.FishCollection
{
    public class FishSetScrollview : ACustomScrollview<FishSetView, FishSet>, IGetLobbyTutorialAction
    {
        public event Action<int> OnCenterItemUpdatedEvent; 
        public event Action OnCenterItemMoveTweenCompletedEvent; 
        /// <summary>
        /// Holds the same views as list, reordered on each reposition from farthest z to nearest,
        /// so its last entry is the frontmost view.
        /// </summary>
        List<FishSetView> sortRender;
        const int MAX_SHOWING_OBJ = 7;
        const int START_ANGLE = -90;
        const float MAX_DEGREE = 360.0f;
        RectTransform rectTransform;
        float minScale = 0.84f;
        float maxScale = 1.2f;
        float cellWidth;
        /// <summary>
        /// Only x and z are set, in Start, so y stays 0 and every view sits at y 0 while the ring
        /// varies in x and depth.
        /// </summary>
        Vector3 radius;
        float angle;
        int prevCenterItemIndex = -1;
        int centerItemIndex = -1;
        FishSetView centerFishSetView;

        public BubbleMsgViewData msgDataForIntro;

        /// <summary>
        /// Set at the end of Start; UpdateItemScale does nothing before then because radius.x is
        /// still 0 and the scale formula divides by it.
        /// </summary>
        bool inited = false;

        static int MAX_OBJECT {
            get {
                return 14;
            }
        }

        /// <summary>
        /// 360 / 14 gives about 25.71 degrees between neighbouring views.
        /// </summary>
        static float DEGREE_PER_OBJECT {
            get {
                return MAX_DEGREE / MAX_OBJECT;
            }
        }

        /// <summary>
        /// Dragging across the full width turns the ring half a circle; a view 1000 pixels wide
        /// gives 0.18 degrees per pixel.
        /// </summary>
        float ANGLE_PER_PIXAL {
            get {
                return 180.0f / rectTransform.rect.width;
            }
        }

        public Transform myGrid
        {
            get {return grid.transform;}
        }

        public int CenterItemIndex {
            get {
                return centerItemIndex;
            }
        }

        public int CenterItemId {
            get
            {
                return centerFishSetView.ItemId;
            }
        }

        public FishSetView CenterFishSetView {
            get {
                return centerFishSetView;
            }
        }

        protected override void Awake(){
            base.Awake();
        }
        float tweenTimer;



        protected void Start ()
        {
            rectTransform = transform as RectTransform;
            cellWidth = ((prefab).transform as RectTransform).rect.width;
            // Puts the side-most views' centers half a cell in from each edge: a width of 1000 and
            // a cell of 200 give a radius of 400.
            radius.x = radius.z = (rectTransform.rect.width - cellWidth) / 2;
            inited = true;
            Debug.LogFormat("{0} | {1} | {2}", rectTransform.rect.width, cellWidth, radius.x);
        }

        protected override void UpdateItem(FishSetView item, FishSet data)
        {
        }

        protected override void OnInertiaForceUpdated(Vector2 moveInPixel){
            MoveScrollview(moveInPixel.x);
        }

        /// <summary>
        /// When inertia stops, the current center is snapped exactly to the front.
        /// </summary>
        protected override void OnInertiaForceComplete(){
            SelectItem(CenterItemIndex);
        }

        protected override void StopInertiaForce() {
            base.StopInertiaForce();
            // Also stops a running snap tween, since that tween runs as a coroutine.
            StopAllCoroutines();
        }

        void SortRenderSiblingIndex()
        {
            // Sorting far-to-near and setting sibling indices in that order draws the nearest view
            // last, on top.
            sortRender.Sort(delegate (FishSetView a, FishSetView b)
                {
                    return b.transform.localPosition.z.CompareTo(a.transform.localPosition.z);
                }
            );
            for (int i = 0; i < sortRender.Count; i++)
            {
                sortRender[i].transform.SetSiblingIndex(i);
                UpdateItemScale(sortRender[i].transform);
            }
        }

        List<FishSetView> GetRangeByCenter(int size)
        {
            // Walks from center minus size up to, but not including, center plus size, so size 4
            // gives eight views with the center at position 4. C# % keeps the sign, so negatives
            // are wrapped by adding the count: -3 with 14 views becomes 11.
            int rLimit = CenterItemIndex - size;
            int lLimit = CenterItemIndex + size;
            int idx = rLimit;
            List<FishSetView> range = new List<FishSetView>();

            for (int i = rLimit; i < lLimit; i++)
            {
                idx = i % (list.Count);
                if (idx < 0) idx = list.Count + idx;
                range.Add(list[idx]);
            }
            return range;
        }

        List<FishSetView> GetRangeSortByX(bool isShowing)
        {
            List<FishSetView> sorted = sortRender.GetRange(isShowing ? MAX_SHOWING_OBJ : 0, MAX_SHOWING_OBJ);
            sorted.Sort(delegate (FishSetView a, FishSetView b)
                {
                    return a.transform.localPosition.x.CompareTo(b.transform.localPosition.x);
                }
            );
            return sorted;
        }

        void UpdateFishSetViewAlpha()
        {
            for (int i = 0; i < sortRender.Count; i++)
            {
                // The five farthest views in sorted order get alpha 0, and the remaining nine stay
                // visible.
                sortRender[i].Alpha = i < MAX_SHOWING_OBJ - 2 ? 0 : 1;
            }
        }

        void UpdateShowingFishSetViewByCenter()
        {
            List<FishSetView> itemsLR = GetRangeByCenter(4);

            int centerFishSetViewPosIdx = itemsLR.IndexOf(centerFishSetView);
            int centerFishSetViewDataIdx = centerFishSetView.ItemIndex;
            int distanceFromCenter = 0;
            int fishIndex = 0;

            for (int i = 0; i < itemsLR.Count; i++)
            {
                // Each view gets the fish at the same offset from the center's data index as its
                // offset in the ring, wrapped into the collection. With 20 fish and a center index
                // of 0, the view four places before the center shows fish 16.
                distanceFromCenter = i - centerFishSetViewPosIdx;
                fishIndex = centerFishSetViewDataIdx + distanceFromCenter;
                itemsLR[i].RequestUpdateFishSetByIndex(GetFishCollectionIndex(fishIndex));
            }
        }

        void UpdateItemScale(Transform item)
        {
            if (inited)
            {
                // An x of 0 gives a percentage of 1 and a scale of 1.2; an x at ±radius gives 0
                // and a scale of 0.84.
                float percentage = 1 - Mathf.Abs(item.localPosition.x / radius.x);
                item.localScale = Vector3.one * Mathf.Lerp(minScale, maxScale, percentage);
            }
        }

        void UpdateQueueObject()
        {
            prevCenterItemIndex = CenterItemIndex;
            centerFishSetView = sortRender.Last();
            centerItemIndex = list.IndexOf(centerFishSetView);

            // Nothing is updated while the front view has a negative ItemId. Otherwise the event
            // is raised on every reposition, while select buttons and data rebinding change only
            // when the center index changes.
            if (centerFishSetView.ItemId >= 0)
            {
                if (prevCenterItemIndex != CenterItemIndex)
                {
                    if (prevCenterItemIndex >= 0) list[prevCenterItemIndex].UpdateSelectButtonVisible(false);
                    centerFishSetView.UpdateSelectButtonVisible(true);
                    UpdateShowingFishSetViewByCenter();
                }

                if (OnCenterItemUpdatedEvent != null) OnCenterItemUpdatedEvent(centerFishSetView.ItemId);
            }
        }

        void ApplyAngleUpdate(float newAngle)
        {
            // % keeps the sign, so the angle stays strictly between -360 and 360.
            angle = newAngle % MAX_DEGREE;
            Reposition();
        }

        int GetFishCollectionIndex(int id){
            // Wraps into the fish count in both directions: with 20 fish, 23 becomes 3 and -1
            // becomes 19.
            id = id % BranoVex.Util.Singleton<FishCollectionService>.Instance.GetMaxFishCount();
            if(id < 0){
                id = BranoVex.Util.Singleton<FishCollectionService>.Instance.GetMaxFishCount() + id;
            }
            return id;
        }

        private void MoveScrollview(float pixel)
        {
            angle += pixel * ANGLE_PER_PIXAL;
            ApplyAngleUpdate(angle);
        }
        private void OnTweenAngleComplete()
        {
            if (OnCenterItemMoveTweenCompletedEvent != null) OnCenterItemMoveTweenCompletedEvent();
        }
        private IEnumerator StartTweenAngle(float angleFrom, float angleTo, float time)
        {
            tweenTimer = 0;

            while (tweenTimer < time)
            {
                tweenTimer += Time.deltaTime;
                ApplyAngleUpdate(iTween.easeOutExpo(angleFrom, angleTo, tweenTimer / time));
                yield return null;
            }

            // The last frame can push the ratio past 1, so this call pins the angle to the exact
            // target before the completion event fires.
            ApplyAngleUpdate(angleTo);
            OnTweenAngleComplete();
        }
        #region PUBLIC
        public void InitScrollview()
        {
            // Includes inactive children. Reposition indexes list positions 0 to 13, so the grid
            // needs at least 14 views. sortRender is a separate copy, so sorting it leaves the
            // ring order in list untouched.
            list = grid.GetComponentsInChildren<FishSetView>(true).ToList();
            sortRender = list.ToList();
            Reposition();
        }
        public override void Reposition()
        {
            Vector3 calculatedPos = Vector3.zero;

            for (int i = 0; i < MAX_OBJECT; i++)
            {
                // At angle 0, view 0 sits at -90 degrees, which gives x 0 and z at -radius, the
                // front; each view i trails it by i times 25.71 degrees.
                calculatedPos.x = radius.x * Mathf.Cos((START_ANGLE + angle + (i * DEGREE_PER_OBJECT)) * Mathf.Deg2Rad);
                calculatedPos.y = radius.y * Mathf.Sin((START_ANGLE + angle + (i * DEGREE_PER_OBJECT)) * Mathf.Deg2Rad);
                calculatedPos.z = radius.z * Mathf.Sin((START_ANGLE + angle + (i * DEGREE_PER_OBJECT)) * Mathf.Deg2Rad);
                list[i].transform.localPosition = calculatedPos;
            }
            // Order matters: the center is read from the sorted order, so sorting must run before
            // UpdateQueueObject.
            SortRenderSiblingIndex();
            UpdateQueueObject();
            UpdateFishSetViewAlpha();
        }
        public override void SelectItemById(int fishId)
        {
            // LastOrDefault takes the frontmost view showing that fish. If none does, the farthest
            // view is rebound to fish index 0 and brought to the front.
            FishSetView idxItem = sortRender.LastOrDefault(item => item.ItemId == fishId);
            if (idxItem == null)
            {
                idxItem = sortRender.First();
                idxItem.RequestUpdateFishSetByIndex(0);
            }
            int idx = list.IndexOf(idxItem);
            SelectItem(idx);
        }
        public override void SelectItem(int idx)
        {
            idx = idx % MAX_OBJECT;
            if (idx < 0) idx = MAX_OBJECT + idx;

            // An angle of -idx times 25.71 degrees cancels view idx's offset in Reposition and
            // brings it to the front.
            float targetAngle = idx * -DEGREE_PER_OBJECT;
            // Trying the target and its versions one turn either side picks the one nearest the
            // current angle, so the tween takes the short way. From -340 toward idx 1, the
            // candidates -25.71, -385.71 and 334.29 are 314.29, 45.71 and 674.29 away, so -385.71
            // wins.
            float[] selects = new float[] { targetAngle, targetAngle - MAX_DEGREE, targetAngle + MAX_DEGREE };
            int destIdx = 0;

            float distance = Mathf.Abs(angle - selects[0]);
            for (int i = 1; i < selects.Length; i++)
            {
                float newDist = Mathf.Abs(angle - selects[i]);
                if (newDist < distance)
                {
                    destIdx = i;
                    distance = newDist;
                }
            }
            targetAngle = selects[destIdx];
            StartCoroutine(StartTweenAngle(angle, targetAngle, 0.25f));
        }
        public override void SetActive(bool flag)
        {
            // Inertia and any snap tween are stopped before the view is hidden.
            if (flag == false) StopInertiaForce();
            base.SetActive(flag);
        }
        public override void SelectNextItem()
        {
            SelectItem(CenterItemIndex + 1);
        }
        public override void SelectPrevItem()
        {
            SelectItem(CenterItemIndex - 1);
        }
        public override void OnBeginDrag(PointerEventData eventData)
        {
            base.OnBeginDrag(eventData);
        }
        public override void OnDrag(PointerEventData eventData)
        {
            base.OnDrag(eventData);
            MoveScrollview(eventData.delta.x);
        }
        public override void OnEndDrag(PointerEventData eventData)
        {
            base.OnEndDrag(eventData);
        }
        public override void OnPointerUp(PointerEventData eventData)
        {
            base.OnPointerUp(eventData);
        }
        public override void OnPointerDown(PointerEventData eventData)
        {
            base.OnPointerDown(eventData);
        }
        protected override bool UpdateInertiaForce(){
            return base.UpdateInertiaForce();
        }

        public LobbyTutorialAction GetLobbyTutorialAction(LobbyTutorialState state){
            // The intro and swipe steps dim every select button and return a forced intro over the
            // grid, the tap step defers to the center view, and any other state gets null.
            switch(state){
                case LobbyTutorialState.INTRO_FISH_COLLECTION:
                case LobbyTutorialState.SWIPE_TO_CHANGE_FISH:
                    SetFishSetViewSelectButtonDimOut(true);
                    return new LobbyTutorialAction(LobbyTutorialActionType.FORCE_INTRO, msgDataForIntro, state, null, grid.transform, null);
                case LobbyTutorialState.TAP_SELECT_FISH:
                    return list[centerItemIndex].GetLobbyTutorialAction(state);
            }
            return null;
        }

        public void SetFishSetViewSelectButtonDimOut(bool dimout){
            list.ForEach(item => { item.DimOutSelectButton(dimout); });
        }
        #endregion PUBLIC
    }
}
