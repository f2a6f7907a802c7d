/*
 * Answers whether each lobby tutorial is finished or needed. It reads tutorial flags from
 * ConfigService and the current state of the fish bowl, mission, player data and fish collection
 * services. It keeps no state of its own, so each property reflects those services at the moment
 * it is read.
 */
using BranoVex.Util;
using EatMe.Config;
using EatMe.Scripts.Util;
using EatMe.GameData;
using EatMe.FishBowl;
using EatMe.FishCollection;
using EatMe.Scripts.GameData;
using EatMe.Mission;

namespace EatMe.Tutorial
{
    public class TutorialStateService : Singleton<TutorialStateService>
    {
		#region 공통 <Tutorial Service> 인터페이스
		/// <summary>
		/// Complete when the tutorial fish bowl is absent or claimed, the quest intro tooltip has
		/// been seen, and no tutorial quest is waiting to be claimed.
		/// </summary>
		public bool IsLobbyTutorialCompleted{
			get{
				return (!Singleton<FishBowlService>.Instance.HasTutorialFishBowl 
				     	|| MonoSingleton<ConfigService>.Instance.GetConfigBool(ConfigNames.TUTORIAL_CLAIM_FISH_BOWL))
				    && (MonoSingleton<ConfigService>.Instance.GetConfigBool(ConfigNames.TUTORIAL_QUEST_INTRO_TOOLTIP)
				    && !(Singleton<MissionService>.Instance.HasTutorialQuest() && Singleton<MissionService>.Instance.HasQuestsToClaim()));
			}
		}
		public bool IsFeedingTutorialNeeded{
			get{
                return !MonoSingleton<ConfigService>.Instance.GetConfigBool(ConfigNames.TUTORIAL_FEEDING) 
                    && Singleton<PlayerGameDataService>.Instance.HasAnyItemsForFeeding();
			}
		}
		public bool IsChangeFishTutorialNeeded{
			get{
                return !MonoSingleton<ConfigService>.Instance.GetConfigBool(ConfigNames.TUTORIAL_CHANGE_FISH)
                    && Singleton<FishCollectionService>.Instance.CollectedFishCount > 1;
			}
		}
		public bool IsWelcomeBackTutorialNeeded{
			get{
                return !MonoSingleton<ConfigService>.Instance.GetConfigBool(ConfigNames.TUTORIAL_WELCOME_BACK);
			}
		}
        #endregion
    }
}
