/*
 * Toggles the parts of a battle box icon in pairs: the checkmark replaces the background, the
 * pointer replaces its no-pointer image, and both pointer images can also be hidden together.
 */
using UnityEngine;
using EatMe.Character;

namespace Assets.EatMe.Scripts
{
    public class BattleBoxIcon : MonoBehaviour
    {
       
        [SerializeField]
        private GameObject pointerImage;
        [SerializeField]
        private GameObject noPointerImage;
        [SerializeField]
        private GameObject checkMarkImage;
        [SerializeField]
        private GameObject backgroundImage;


        public void CheckmarkImage(bool value)
        {
            checkMarkImage.SetActive(value);
            backgroundImage.SetActive(!value);
        }


        public void PointerImage(bool value)
        {
            pointerImage.SetActive(value);
            noPointerImage.SetActive(!value);
        }

        /// <summary>
        /// Hides both pointer images at once, whereas PointerImage always leaves exactly one of the
        /// two visible.
        /// </summary>
        public void NoPointerOrPoinerImages()
        {
            pointerImage.SetActive(false);
            noPointerImage.SetActive(false);
        }
    }
}
