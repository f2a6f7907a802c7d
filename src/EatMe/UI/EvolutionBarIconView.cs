using EatMe.Character;
using UnityEngine;

namespace EatMe.UI
{
    /// <summary>
    /// An evolution icon on the evolution progress bar: the fish at that evolution, with a lock
    /// over it while the evolution is locked.
    /// </summary>
    public class EvolutionBarIconView : MonoBehaviour
    {
        public FishIcon fishIcon;
        public GameObject lockIcon;

        public void SetActive(bool flag)
        {
            gameObject.SetActive(flag);
        }

        public void SetIcon(FishType fishType, int evo, bool unlocked)
        {
            fishIcon.SetFish(fishType, (sbyte)evo);
            lockIcon.SetActive(!unlocked);
        }
    }
}
