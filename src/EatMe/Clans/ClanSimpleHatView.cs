using System;
using BranoVex.Util;
using UnityEngine;
using UnityEngine.UI;

namespace EatMe.Clans
{
    /// <summary>
    /// One pooled hat cell of the hat inventory: the hat icon, a lock over hats not obtained and
    /// a highlight on the equipped one.
    /// </summary>
    public class ClanSimpleHatView : MonoBehaviour
    {
        [SerializeField]
        private Image hatImage;
        [SerializeField]
        private Image lockImage;
        [SerializeField]
        private Image highlightImage;
        [SerializeField]
        private Button button;

        public short id;

        /// <summary>
        /// Assigned by the inventory on every insert, so one handler is set at a time.
        /// </summary>
        public Action Clicked;

        private bool obtained;
        private bool reusable;

        public bool IsObtained
        {
            get { return obtained; }
        }

        /// <summary>
        /// True while the cell is recycled and free for another hat.
        /// </summary>
        public bool IsReusable
        {
            get { return reusable; }
        }

        private void Awake()
        {
            button.onClick.AddListener(OnClicked);
        }

        public void Block()
        {
            obtained = false;
            lockImage.enabled = true;
        }

        public void Deblock()
        {
            obtained = true;
            lockImage.enabled = false;
        }

        public void Highlight()
        {
            highlightImage.enabled = true;
        }

        public void Dehighlight()
        {
            highlightImage.enabled = false;
        }

        public void Recycle()
        {
            gameObject.SetActive(false);
            reusable = true;
        }

        /// <summary>
        /// Shows the cell with the icon of the hat it now holds.
        /// </summary>
        public void Reuse()
        {
            hatImage.sprite = Singleton<ResourcesService>.Instance.GetHatSprite(id);
            gameObject.SetActive(true);
            reusable = false;
        }

        private void OnClicked()
        {
            if (Clicked != null)
            {
                Clicked();
            }
        }
    }
}
