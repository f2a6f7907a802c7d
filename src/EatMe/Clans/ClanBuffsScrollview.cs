using System;

namespace EatMe.Clans
{
    /// <summary>
    /// The buffs carousel: the forge carousel's drag, inertia and centring, with the centre change
    /// reported as the selected buff.
    /// </summary>
    public class ClanBuffsScrollview : ClanForgeScrollview
    {
        /// <summary>
        /// The carousel's own centre-change event under the buffs name.
        /// </summary>
        public event Action<int> OnSelectedBuffsChanged
        {
            add { OnSelectedForgeChanged += value; }
            remove { OnSelectedForgeChanged -= value; }
        }
    }
}
