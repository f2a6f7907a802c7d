/*
 * Drives one pooled seaweed hazard: its placement, spike animation, sound and electric effect. A
 * SeaWeedId of -1 marks an idle instance. SetSeaWeedData activates it from server data, and
 * ExecuteDeathAnimation returns it to idle and releases any eater it trapped. SetMode switches
 * between Danger and Harmless by toggling the animator's spikes flag, playing a sound only on an
 * actual change. IsFishClose supplies the distance test the spawner uses to choose the mode.
 */
using UnityEngine;
using EatMe.Character;
using EatMe.Scripts.GameData;
using EatMe.Scripts.Util;
using Debug = BranoVex.Util.Debug;

namespace EatMe.SeaWeed
{
    public class SeaWeedController : MonoBehaviour
    {
        public Animator animator;
        public ParticleSystem ElectricEffect;

        private const short DISABLED_ID = -1;
        private const int DEPTH = 0; 
    
        private static string SEA_WEED_SPIKES = "spikes";
        
        /// <summary>
        /// Eater held by the electric effect, or DISABLED_ID when none; ExecuteDeathAnimation frees
        /// it and resets this.
        /// </summary>
        private short trappedEaterId = SeaWeedController.DISABLED_ID;

        void Awake()
        {
            SeaWeedId = DISABLED_ID;
            if (ElectricEffect != null)
                ElectricEffect.gameObject.SetActive(false);
        }
    
        void Update()
        {
            if (Input.GetKeyDown(KeyCode.D))
            {
                SetDanger();
            }
            else if (Input.GetKeyDown(KeyCode.F))
            {
                SetHarmless();
            }
        }
    
        public short SeaWeedId { get; private set; }
        public bool IsUsing { get { return SeaWeedId != SeaWeedController.DISABLED_ID; } }
    
        public void SetSeaWeedData(Calleza.Packets.SeaWeedData seaWeedData)
        {
            // The radius becomes the x and y scale, so a radius of 2 doubles the object's width
            // and height; z stays 1.
            transform.localScale 
                = new Vector3(seaWeedData.radius, seaWeedData.radius, 1);
            name = "SeaWeed_" + seaWeedData.SeaWeedId;
            SeaWeedId = seaWeedData.SeaWeedId;
            transform.position = new Vector3(seaWeedData.Position.X, seaWeedData.Position.Y, 0);
            animator.enabled = true;
        }

        public void ShowElectricEffect(short trapped)
        {
            trappedEaterId = trapped;
            SetMode(SeaWeedMode.Danger);
            ElectricEffect.gameObject.SetActive(true);
        
            var particleSizeComp = ElectricEffect.GetComponent<particleSize>();
            if (particleSizeComp != null)
            {
                // localScale.x equals the radius set in SetSeaWeedData, so the particles grow with
                // the seaweed.
                particleSizeComp.SetParticleSize(transform.localScale.x);
            }
        }
    
        public bool IsFishClose(EatMe.Character.CharacterController characterController)
        {
            // Example: with a danger distance of 2 and a fish scale of 1.5, a fish counts as close
            // at 3.5 units or less.
            return 
                Mathf.Abs(Vector3.Distance(characterController.transform.position, transform.position))
                <= GameDataContainer.WorldData.SeaWeedDangerDistance + characterController.FishScale;
        }

        public void ExecuteDeathAnimation()
        {
            if (ElectricEffect != null)
                 ElectricEffect.gameObject.SetActive(false);
            
            // Reset after freeing so a second despawn does not free the same eater again.
            if (trappedEaterId != SeaWeedController.DISABLED_ID 
                && CharacterManager.Instance != null)
            {
                CharacterManager.Instance.FreedFromSeaWeed(trappedEaterId);
                trappedEaterId = SeaWeedController.DISABLED_ID;
            }
            // Clears the spikes flag before the animator is disabled, so a later reuse starts from
            // the harmless state.
            SetMode(SeaWeedMode.Harmless);
            transform.position = Vector3.one * GameDataContainer.WorldData.WorldWidthAndHeight;
            name = "SeaWeed";
            SeaWeedId = DISABLED_ID;
            animator.enabled = false;
        }

        public void SetMode(SeaWeedMode mode)
        {
            switch (mode)
            {
                case SeaWeedMode.Danger:
                    SetDanger();
                    break;
                
                case SeaWeedMode.Harmless:
                    SetHarmless();
                    break;
            }
        }

        void SetDanger()
        {
            // Checking the flag first keeps repeated calls from the spawner's periodic loop
            // silent; only a change from harmless plays SpinesOut.
            if (animator != null 
                && animator.GetBool(SEA_WEED_SPIKES) == false)
            {                
                Scripts.Util.MonoSingleton<BranoVex.Audio.AudioService>.Instance.PlaySoundFx (Sound.SpinesOut, false);
                animator.SetBool(SEA_WEED_SPIKES, true);
            }            
        }
        
        void SetHarmless()
        {
            
            if (animator != null && animator.GetBool(SEA_WEED_SPIKES))
            {
                Scripts.Util.MonoSingleton<BranoVex.Audio.AudioService>.Instance.PlaySoundFx (Sound.SpinesIn, false);
                animator.SetBool(SEA_WEED_SPIKES, false);
            }        
        }
    }
}
