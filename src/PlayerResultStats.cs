/*
 * Wraps one player's match-end entry together with that player's rank and total experience, and
 * exposes the entry's fields as properties. Level, experience cost and experience ratios come from
 * the selected fish set only for the local player; other players use the entry's values or their
 * collected fish. The IsBest getters compare against stored records and overwrite them when
 * matched, so reading them has a side effect.
 */
using Calleza.Packets;
using EatMe.GameOver;
using Calleza.Enums;
using EatMe.Scripts.Util;
using EatMe.Skins;
using BranoVex.Util;
using EatMe.FishCollection;
using UnityEngine;

public class PlayerResultStats
{
    protected DeathMatchEndEntry result;
    protected int rank;

    public int Rank { get { return rank; } }
    public int FishType { get { return result.fishId; } }
    public long PlayerId{ get { return result.ownerId; } }
    public sbyte SkinId { get { return result.fishSkinId; } }
    public int KillCount{ get { return result.points; } }
    public int KillStreakCount{ get { return result.killStreak; } }
    public sbyte Evolution { get { return result.Evolution; } }
    public string Name { get { return result.DisplayName; } }
    public int Size { get { return result.foodCount; } }
    public int DeathCount { get { return result.deaths; } }
    public int TrophiesGained { get { return result.trophiesGain; } }
    public int TotalTrophies { get { return result.trophies; } }
    public int Reward { get { return result.points; } }
	public Rarity Ratity { get { return result.fishRarity; } }
    public sbyte FishRank { get { return result.fishRank;} }
	public sbyte FishLevel { get { return result.fishLvl;} }
    public float TotalExp { get; set; }
    public GameType CurrentGameType { get { return Singleton<ServiceGameOver>.Instance.ResultGameType;} }

    /// <summary>
    /// The local player is the one whose owner id equals the world service's player id.
    /// </summary>
    public virtual bool IsMyPlayer
    { 
        get { return MonoSingleton<WorldService>.Instance.PlayerId == result.ownerId; }
    }

    public int Level
    {
        // For the local player, TotalExp is truncated to an int and converted through the fish
        // set, with 1 added to the result; other players use the level carried in the entry.
        get { return IsMyPlayer ? PlayerFishSetSet.GetLevelByExp((int)TotalExp) + 1 : result.fishLvl; }
    }
    
    public float ExpPercentage
    {
        get { return result.expBarPer; }
    }

    public PlayerResultStats(int i, DeathMatchEndEntry result, int exp)
    {
        this.result = result;
        TotalExp = exp;
        rank = i;
    }

    public int RankMaxExp
    {
        get
        {
            return IsMyPlayer ? PlayerFishSetSet.RankMaxExp : 0;
        }
    }

    public int ExpToNextLevelCost
    {
        get { return IsMyPlayer ?PlayerFishSetSet.GetExpCostByLevel(Level) : 0; }
    }

    public PlayerStatsExpData[] ExpGainDatas { get { return expGainDatas; } }

    public float CurrectExpRatio
    {
        get { return IsMyPlayer ? PlayerFishSetSet.GetExpRatio(TotalExp) : Singleton<FishCollectionService>.Instance.GetCollectedFish(result.fishId).GetExpRatio(TotalExp);}
    }

    /// <summary>
    /// This is null for other players, so every member that uses it checks IsMyPlayer first.
    /// </summary>
    private FishSet PlayerFishSetSet
    {
        get { return IsMyPlayer ? Singleton<FishCollectionService>.Instance.SelectedFishSet : null; }
    }

    private const int NO_RANK_DIFF = 0;
    public int RankDiff = NO_RANK_DIFF;

    public bool HasRankUpInfo { get { return RankDiff != NO_RANK_DIFF; } }
    public bool IsExpNearMax { get { return IsMyPlayer && PlayerFishSetSet.IsNearMaxLevel(Level); } }

    /// <summary>
    /// Writes the new trophy total back into the wrapped entry, so TotalTrophies reports it from
    /// then on.
    /// </summary>
    public void UpdateRankUpInfo(int trophies, int rankUp)
    {
        result.trophies = trophies;
        RankDiff = rankUp;
    }

    protected PlayerStatsExpData[] expGainDatas;

    /// <summary>
    /// Index i becomes the experience type, so expGains must be ordered by the enum's values; for
    /// example, expGains[0] goes with the member whose value is 0.
    /// </summary>
    public void InitExpData(float[] expGains)
    {
        expGainDatas = new PlayerStatsExpData[expGains.Length];
        for(int i = 0; i < expGains.Length; i++)
        {
            expGainDatas[i] = new PlayerStatsExpData((PlayerStatsExpType)i, expGains[i]);
        }

    }


    public bool IsBestKills
    {
        get
        {
            // A count equal to the record still counts, and 0 never does. A missing record reads
            // as 0, so any nonzero count sets it. Example: record 5 and kills 5 give true and
            // store 5 again; a second read also gives true.
            bool bestKills = IsMyPlayer ? KillCount >= PlayerPrefs.GetInt(GameOverController.bestKillKey) && KillCount != 0 : false;
            if(bestKills)
                PlayerPrefs.SetInt(GameOverController.bestKillKey, KillCount);
            return bestKills;
        }
    }

    public bool IsBestKillStreak
    {
        get
        {

            bool bestKillStreak = IsMyPlayer ? KillStreakCount >= PlayerPrefs.GetInt(GameOverController.bestKillStreakKey) && KillStreakCount != 0  : false;
            if(bestKillStreak)
                PlayerPrefs.SetInt(GameOverController.bestKillStreakKey, KillStreakCount);
            return bestKillStreak;
        }
    }

    public bool IsBestSize
    {
        get
        {
            bool bestSize = IsMyPlayer ? Size >= PlayerPrefs.GetInt(GameOverController.bestSizeKey) && Size != 0 : false;
            if(bestSize)
                PlayerPrefs.SetInt(GameOverController.bestSizeKey, Size);
            return bestSize;
        }
    }

    public PlayerResultStats Clone()
    {
        // The copy shares the same rank and entry and gets TotalExp truncated to an int; RankDiff
        // and the experience data are not copied.
        return new PlayerResultStats(this.rank, this.result, (int)TotalExp);
    }
}
