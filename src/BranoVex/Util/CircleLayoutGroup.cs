/*
 * Lays out this RectTransform's children on an ellipse and fakes depth. Child i sits at angle
 * StartAngleInDeg + AngleInDeg + i * (360 / count): x and y come from the rect's half-width and
 * half-height, and z comes from the sine scaled by a depth radius. Update keeps listOfTransforms
 * in step with the children and calls Reposition. Reposition writes the positions, then reorders
 * siblings and scales each child by depth. MoveTo and SelectItem tween AngleInDeg by coroutine so
 * the chosen child lands at StartAngleInDeg, and MovePixel turns AngleInDeg by a drag distance.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace BranoVex.Util
{
    [ExecuteInEditMode]
    [RequireComponent(typeof(RectTransform))]
    public class CircleLayoutGroup : MonoBehaviour
    {
        public enum SortingLayerDirection
        {
            HORIZATION,
            VERTIVAL
        }

        /// <summary>
        /// Private and set to HORIZATION here, so the depth radius below uses half the width.
        /// </summary>
        private SortingLayerDirection direction = SortingLayerDirection.HORIZATION;

        public float StartAngleInDeg;
        public float AngleInDeg;
        public float maxScale = 1f;
        public float minScale = 1f;

        private int maxDisplayCount = 0;

        private RectTransform rectTransform;
        public List<Transform> listOfTransforms;
        /// <summary>
        /// Render order from the last Reposition: farthest first, nearest (smallest z) last.
        /// </summary>
        public List<Transform> sortTransforms;

        private Vector3 radius
        {
            get
            {
                var r = Vector3.zero;
                r.x = (rectTransform.rect.width / 2f);
                r.y = (rectTransform.rect.height / 2f);
                r.z = direction == SortingLayerDirection.VERTIVAL ? r.y : r.x;
                return r;
            }
        }

        public int CenterIndex
        {
            get
            {
                // The last entry in sortTransforms is the nearest child, so this is that child's
                // layout index; it is -1 before anything has been sorted.
                return sortTransforms.Count > 0 ? listOfTransforms.IndexOf(sortTransforms.Last()) : -1;
            }
        }

        private int MAX_DISPLAY_COUNT
        {
            get
            {
                // Falls back to the current child count whenever maxDisplayCount is not positive.
                return maxDisplayCount > 0 ? maxDisplayCount : transform.childCount;
            }
        }

        private float DEGREE_PER_OBJECT
        {
            get
            {
                // For example, 6 children give 60 degrees each; with no children it returns 0
                // instead of dividing by zero.
                return MAX_DISPLAY_COUNT > 0 ? CIRCLE_ANGLE / MAX_DISPLAY_COUNT : 0f;
            }
        }

        private float ANGLE_PER_PIXAL
        {
            get
            {
                // Dragging across the full rect width turns the ring 180 degrees; a width of 800
                // gives 0.225 degrees per pixel.
                return 180f / rectTransform.rect.width;
            }
        }

        private const float CIRCLE_ANGLE = 360f;
        private Coroutine angleTween;

        public event Action OnTweenCompletedEvent;
        public event Action OnRepositionEvent;

        void Awake()
        {
            listOfTransforms = new List<Transform>();
            rectTransform = GetComponent<RectTransform>();
        }

        private float lastAngle;
        private int lastChildCount;

        void Update()
        {
            // Polls each frame and rebuilds only when the angle or the child count has changed
            // since the last rebuild.
            if (lastAngle != AngleInDeg || lastChildCount != transform.childCount)
            {
                // Destroyed children compare equal to null in Unity, so they are dropped first.
                listOfTransforms.RemoveAll(t => t == null);

                var currentChilds = new List<Transform>();
                for (int i = 0; i < transform.childCount; i++)
                {
                    currentChilds.Add(transform.GetChild(i));
                }

                // Stale entries are removed and new children appended, so children already in the
                // list keep their slots and angles.
                listOfTransforms.RemoveAll(t => !currentChilds.Contains(t));
                listOfTransforms.AddRange(currentChilds.Where(t => !listOfTransforms.Contains(t)));

                lastAngle = AngleInDeg;
                lastChildCount = transform.childCount;
                Reposition();
            }
        }

        private void SortRenderSiblingIndex(List<Transform> sortRender)
        {
            sortTransforms = sortRender;
            // Sorts by descending z into the same list object that sortTransforms now refers to,
            // so the smallest z gets the highest sibling index and draws on top.
            sortRender.Sort((a, b) => { return b.transform.localPosition.z.CompareTo(a.transform.localPosition.z); });
            for (int i = 0; i < sortRender.Count; i++)
            {
                sortRender[i].transform.SetSiblingIndex(i);
                UpdateItemScale(sortRender[i].transform);
            }

            if (OnRepositionEvent != null)
            {
                OnRepositionEvent();
            }
        }

        private void UpdateItemScale(Transform item)
        {
            // Scale is 1 at the nearest depth and 0 at the farthest, then mapped from minScale to
            // maxScale. E.g. an item at depth zero gives the midpoint.
            var scale = (1 - item.localPosition.z / radius.z) / 2f;

            item.localScale = Vector3.one * Mathf.Lerp(minScale, maxScale, scale);
        }

        private void ApplyAngleUpdate(float newAngle)
        {
            // The % operator keeps the sign, so the stored angle stays within (-360, 360).
            AngleInDeg = newAngle % CIRCLE_ANGLE;
            Reposition();
        }

        private void OnTweenAngleComplete()
        {
            angleTween = null;

            if (OnTweenCompletedEvent != null)
            {
                OnTweenCompletedEvent();
            }
        }

        private IEnumerator StartTweenAngle(float angleFrom, float angleTo, float time)
        {
            var tweenTimer = 0f;
            while (tweenTimer < time)
            {
                tweenTimer += Time.deltaTime;
                // Eases from angleFrom to angleTo over the given time. The final apply after the
                // loop sets exactly angleTo, even if the timer overshoots.
                ApplyAngleUpdate(iTween.easeOutExpo(angleFrom, angleTo, tweenTimer / time));
                yield return null;
            }
            ApplyAngleUpdate(angleTo);
            // Raised only when the tween runs to its end; StopTween cancels it without raising the
            // event.
            OnTweenAngleComplete();
        }

        public void Reposition()
        {
            var v = Vector3.zero;

            // For example, with 4 children and both angles at 0, the children sit at 0, 90, 180
            // and 270 degrees. The one at 270 has z = -radius.z, so it is the nearest and gets
            // maxScale.
            for (int i = 0, count = Mathf.Max(MAX_DISPLAY_COUNT, listOfTransforms.Count); i < count; i++)
            {
                v.x = radius.x * Mathf.Cos((StartAngleInDeg + AngleInDeg + i * DEGREE_PER_OBJECT) * Mathf.Deg2Rad);
                v.y = radius.y * Mathf.Sin((StartAngleInDeg + AngleInDeg + i * DEGREE_PER_OBJECT) * Mathf.Deg2Rad);
                v.z = radius.z * Mathf.Sin((StartAngleInDeg + AngleInDeg + i * DEGREE_PER_OBJECT) * Mathf.Deg2Rad);
                if (i < listOfTransforms.Count)
                {
                    listOfTransforms[i].localPosition = v;
                }
            }
            // Sorts a copy so the layout order in listOfTransforms is left unchanged.
            SortRenderSiblingIndex(listOfTransforms.ToList());
        }

        public void SelectItem(Transform trm)
        {
            var index = listOfTransforms.IndexOf(trm);
            if (index >= 0)
                MoveTo(index);
        }

        public void MoveTo(int index)
        {
            // Stops any running tween first, so two coroutines never write AngleInDeg at once.
            StopTween();
            angleTween = StartCoroutine(StartTweenAngle(AngleInDeg, IndexToDegree(index), 0.25f));
        }

        public void StopTween()
        {
            if (angleTween != null)
            {
                StopCoroutine(angleTween);
                angleTween = null;
            }
        }

        public void MovePixel(float pixel)
        {
            AngleInDeg += pixel * ANGLE_PER_PIXAL;
            // Adds the drag to the current angle, then wraps it and repositions.
            ApplyAngleUpdate(AngleInDeg);
        }

        int DegreeToIndex(float angle)
        {
            angle = angle % CIRCLE_ANGLE;
            if (angle < 0)
            {
                angle = CIRCLE_ANGLE + angle;
            }

            // Wraps the angle into [0, 360) and rounds to the nearest slot. With 4 children, 100
            // degrees gives 1, and 350 rounds to 4, which wraps to 0. It needs at least one child.
            return Mathf.RoundToInt(angle / DEGREE_PER_OBJECT) % transform.childCount;
        }

        float IndexToDegree(int idx)
        {
            // Needs at least one child; a negative index wraps, so -1 becomes the last child.
            idx = idx % transform.childCount;
            if (idx < 0)
            {
                idx = transform.childCount + idx;
            }
            // Angle -idx * step cancels child idx's own offset, placing it at StartAngleInDeg.
            var angle = idx * -DEGREE_PER_OBJECT;

            float[] candidates = {
                angle,
                angle - CIRCLE_ANGLE,
                angle + CIRCLE_ANGLE
            };

            // Picks, among the three equivalent angles, the one nearest the current AngleInDeg, so
            // the tween takes the short way round. With 4 children, index 3 and current angle 0,
            // the candidates are -270, -630 and 90, and 90 wins.
            var best = 0;
            var bestDiff = Mathf.Abs(AngleInDeg - candidates[0]);
            for (int i = 1; i < candidates.Length; i++)
            {
                var diff = Mathf.Abs(AngleInDeg - candidates[i]);
                if (diff < bestDiff)
                {
                    best = i;
                    bestDiff = diff;
                }
            }

            angle = candidates[best];
            return angle;
        }
    }
}
