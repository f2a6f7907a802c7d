/*
 * Holds one challenge's display texts, join cost, lives, progress and per-stage rewards for the
 * client. The constructor fills every field, and UpdateChallengeData later overwrites the mutable
 * ones but keeps TemplateId, PlayGames and the sprites. Progress lives in FinishedBattles, which
 * the stage and join queries read directly. The reward queries index Rewards by stage and filter
 * its entries by reward type.
 */
using System.Collections.Generic;
using System.Linq;
using EatMe.GameData;
using Calleza.Enums;
using Calleza.Packets;
using BranoVex.Util;
using UnityEngine;

public class ChallengeData
{
    public readonly short TemplateId;
    public string ChallengeName;
    public string ChallengeMission;
    public string CardChallengeButtonInfoText;
    public int ChallengeLevel;
    public int ChallengeCostJoin;
    public int ChallengeCoinsPrize;
    public int ChallengeCardsPrize;
    public int RequiredFishId;
    public int CurrentLives;
    public int TotalLives;
    public int FinishedBattles;
    public readonly int PlayGames;
    public bool Active;
    public ChallengeStageRewards[] Rewards;
    public readonly Sprite ChallengeEmblemSprite;
    public readonly Sprite ChallengeIconSprite;

    private int totalBattles;

    public ChallengeData(bool active, short templateId, string challengeName, string challengeMission, string cardChallengeButtonInfoText, int challengeLevel, int lives, int maxLives, int progress, int challengeCostJoin, int requiredFishId, int requiredGames, ChallengeStageRewards[] rewards, Sprite challengeEmblemSprite, Sprite challengeIconSprite)
    {
        Active = active;
        Rewards = rewards;
        TemplateId = templateId;
        ChallengeName = challengeName;
        ChallengeLevel = challengeLevel;
        ChallengeMission = challengeMission;
        ChallengeCostJoin = challengeCostJoin;
        RequiredFishId = requiredFishId;
        CurrentLives = lives;
        FinishedBattles = progress;
        TotalLives = maxLives;
        // The stage count is one less than the number of reward entries, so six entries give five
        // stages; a null array throws here.
        totalBattles = rewards.Length - 1;
        ChallengeEmblemSprite = challengeEmblemSprite;
        ChallengeIconSprite = challengeIconSprite;
        CardChallengeButtonInfoText = cardChallengeButtonInfoText;
        PlayGames = requiredGames;
    }

    /// <summary>
    /// A negative progress value marks a challenge the player has not joined; zero means joined
    /// with no battles finished.
    /// </summary>
    public bool Joined => FinishedBattles >= 0;

    public bool HasEnoughShells => Singleton<PlayerGameDataService>.Instance.EnoughPremiumCurrency(ChallengeCostJoin);

    public void UpdateChallengeData(bool active, string challengeName, string challengeMission, string cardChallengeButtonInfoText, int challengeLevel, int lives, int maxLives, int progress, int challengeCostJoin, int requiredFishId, ChallengeStageRewards[] rewards)
    {
        Active = active;
        Rewards = rewards;
        ChallengeName = challengeName;
        ChallengeLevel = challengeLevel;
        ChallengeMission = challengeMission;
        ChallengeCostJoin = challengeCostJoin;
        RequiredFishId = requiredFishId;
        CurrentLives = lives;
        TotalLives = maxLives;
        FinishedBattles = progress;
        totalBattles = rewards.Length - 1;
        CardChallengeButtonInfoText = cardChallengeButtonInfoText;
    }

    public IEnumerable<FishBowlRewardType> GetFishCardsReward(int stage)
    {
        var fishCardsDistribution = new List<FishBowlRewardType>();

        // Keeps only card-fan reward types, and Distinct drops repeats so each type appears once.
        // A stage outside Rewards throws.
        fishCardsDistribution.AddRange(Rewards[stage].rewards.Select(t => t.type).Where(FishCardTypeExtensionMethod.IsCardFanReward));
        var fishCardsDistributionList = fishCardsDistribution.Distinct().ToList();
        return fishCardsDistributionList.ToArray();
    }

    public int GetCoinsReward(int stage)
    {
        // Adds the min amount of every GOLD entry for the stage: entries with min 100 and 50 give
        // 150, and no gold gives 0.
        return Rewards[stage].rewards.Where(t => t.type == FishBowlRewardType.GOLD).Sum(t => t.min);
    }

    public int GetCardsReward(int stage)
    {
        // Adds the min amounts of all card-type entries in the same way as the coin total.
        return Rewards[stage].rewards.Where(t => t.type.IsCardReward()).Sum(t => t.min);
    }

    public int GetCurrentStage()
    {
        return FinishedBattles;
    }

    public int GetNextStage()
    {
        // One past current progress: two finished battles give stage 3.
        return FinishedBattles + 1;
    }

    public int GetTotalStages()
    {
        return totalBattles;
    }

    public bool IsRandomChallenge()
    {
        // Any required fish id of zero or above counts as a random challenge.
        return RequiredFishId >= 0;
    }
}
