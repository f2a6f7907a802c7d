/*
 * Builds the lobby leaderboard screens: rank rows, a rank panel with a docked copy of the player's
 * row, reward rows with ordinal rank text and a tooltip bubble, a reward panel that pulls out the
 * top three ranks, and a panel of localized tournament rules. The two panels derive from GridView
 * and override its hooks (UpdateItem, SetItemActive, RegisterEvents, UpdateGrid,
 * OnUpdateGridCompleted) to fill and pool their row views. Clicking a rank row raises the row's
 * event with its stored player id, and the rank panel forwards it through
 * OnRequestProfilePopupEvent. Each view hides itself through its CanvasGroup rather than by
 * deactivating its GameObject.
 */
using System;
using System.Linq;
using UnityEngine;
using Vector2 = UnityEngine.Vector2;
using Debug = UnityEngine.Debug;
using UnityEngine.UI;
using TMPro;
using EatMe.Tournament;
using EatMe.Trophy;
using SmartLocalization;
using EatMe.Shop;
using EatMe.Util;
using EatMe.Tutorial;
using BranoVex.Util;
using EatMe.UI.Bubble;
using Calleza.Packets;
using EatMe.Profile;

namespace EatMe.Leaderboard
{
    /// <summary>
    /// One ranking row. The player's own row gets its own colors and a "bottom" marker child, and
    /// it is the only kind of row the rank panel compares when docking.
    /// </summary>
    public class LobbyLeaderboardRankItemView : MonoBehaviour
    {
        public CanvasGroup canvasGroup;
        public Image background;
        public Image badgeIcon;
        public Image trophyIcon;
        public TextMeshProUGUI rankText;
        public TextMeshProUGUI trophyText;
        public Text nameText;
        public Button rankItemBtn;

        public TournamentStarsView starsView;
        public TournamentRankDiffView rankDiffView;

        public Color[] bgColors;
        public Color playerBGColor;
        public Color defaultTextColor;
        public Color playerTextColor;

        /// <summary>
        /// Falls back to the row's own position until InitBottomTransform has created the marker,
        /// so rows that never showed the player report their pivot instead of their bottom.
        /// </summary>
        public Vector3 bottomWorldPos { get { return bottomTrm != null ? bottomTrm.position : transform.position; } }

        private Transform bottomTrm;
        /// <summary>
        /// Filled by UpdateItem; a click before the first update reports 0.
        /// </summary>
        private long playerId;
        /// <summary>
        /// Set once by SetDockItem and never cleared. It picks whether UpdateItem shows the stars
        /// view (grid rows) or the rank-difference view (the dock).
        /// </summary>
        private bool isDockItem;

        public event Action<long> OnRequestViewProfileEvent;
        protected virtual void Awake()
        {
            if (rankItemBtn != null)
            {
                // The button is optional; rows without one never raise OnRequestViewProfileEvent.
                rankItemBtn.onClick.AddListener(OnClicked);
            }
        }

        protected virtual void OnClicked()
        {
            if (OnRequestViewProfileEvent != null)
            {
                OnRequestViewProfileEvent(playerId);
            }
        }
        protected virtual void InitBottomTransform()
        {
            if (bottomTrm == null)
            {
                // Created only on the first call and reused afterwards. It is offset half the row
                // height down from the pivot, so a row 80 high puts it at local y -40, its bottom
                // edge if the pivot is centred.
                bottomTrm = new GameObject("bottom").transform;
                bottomTrm.SetParent(this.transform, false);
                bottomTrm.transform.localPosition = Vector3.down * (this.transform as RectTransform).rect.height / 2f;
            }
        }
        protected virtual void Init(bool isPlayer)
        {
            InitRankItemColors(isPlayer);

            if (isPlayer)
            {
                InitBottomTransform();
            }
        }
        protected virtual void InitRankItemColors(bool isPlayer)
        {
            // Non-player rows alternate by sibling index parity, so index 0 uses bgColors[0] and
            // index 3 uses bgColors[1]. bgColors therefore needs at least two entries.
            background.color = isPlayer ? playerBGColor : bgColors[transform.GetSiblingIndex() % 2];
            var color = isPlayer ? playerTextColor : defaultTextColor;
            // All three labels share one color, chosen by whether the row is the player's.
            nameText.color = nameText.color = trophyText.color = rankText.color = color;
        }
        protected virtual void SetBadgeIconEnable(bool isEnable)
        {
            badgeIcon.enabled = isEnable;
        }
        protected virtual void SetStarView(bool show, int star)
        {
            // SetStars runs even when the view is hidden, so the star count stays current either
            // way.
            starsView.gameObject.SetActive(show);
            starsView.SetStars(star);
        }
        protected virtual void SetRankDiff(bool show, int rankDiff)
        {
            // rankDiffView may be unassigned, unlike starsView, which is used without a check.
            if (rankDiffView != null)
            {
                rankDiffView.gameObject.SetActive(show);
                rankDiffView.SetRankDiff(rankDiff);
            }
        }
        public void SetDockItem()
        {
            isDockItem = true;
        }

        public void UpdateItem(ITrophyLeadboardPlayerData itemData)
        {
            // Colors are set first because they depend on IsMyPlayer and on the row's current
            // sibling index. The player row also gets its bottom marker here.
            Init(itemData.IsMyPlayer);

            rankText.text = itemData.Rank.ToString();
            trophyText.text = itemData.Trophy.ToString();
            nameText.text = itemData.PlayerName;            
            playerId = itemData.PlayerId;

            SetBadgeIconEnable(itemData.ShowBadge);
            // Stars appear only on grid rows and the rank difference only on the dock, and each
            // only when the data asks for stars.
            SetStarView(itemData.ShowStars && !isDockItem, itemData.Stars);
            SetRankDiff(itemData.ShowStars && isDockItem, itemData.RankDiff);
        }

        public void SetActive(bool flag)
        {
            // Zero alpha plus blocked raycasts and interaction hides the row while it keeps its
            // layout slot and stays active.
            canvasGroup.alpha = flag ? 1 : 0;
            canvasGroup.blocksRaycasts = flag;
            canvasGroup.interactable = flag;
        }
    }

    /// <summary>
    /// Ranking list with Individuals/Clans toggles and a bottom dock that repeats the player's row
    /// whenever that row sits below the dock.
    /// </summary>
    public class LobbyLeaderboardRankPanelView : GridView<LobbyLeaderboardRankItemView, ITrophyLeadboardPlayerData>
    {
        public GameObject pooledGrid;
        public ScrollRect scrollView;
        public GameObject bottomPlayerDock;
        public Text rankText;
        public Text trophyText;
        public Text nameText;

        public Image tournamentTrophyIcon;
        public Image globalTrophyIcon;

        public event Action<long> OnRequestProfilePopupEvent;
        public event Action ClansButtonClicked;
        public event Action IndividualsButtonClicked;

        [SerializeField]
        private ToggleButton clansButton;

        [SerializeField]
        private ToggleButton individualsButton;

        public CanvasGroup canvasGroup;

        /// <summary>
        /// A separate instance of the same prefab under bottomPlayerDock. UpdateItem keeps it
        /// holding the player's data.
        /// </summary>
        private LobbyLeaderboardRankItemView bottomPlayerDockRankItem;
        /// <summary>
        /// The grid row that currently shows the player. It stays null, which keeps the dock
        /// hidden, when no entry in the last data set is the player's.
        /// </summary>
        private LobbyLeaderboardRankItemView playerRankItemInGrid;

        private float rankItemHeight;

        protected override void Awake()
        {
            base.Awake();
            scrollView.onValueChanged.AddListener(OnScrollViewValueChanged);
            // The dock is built from the grid's own prefab and then flagged as the dock, so it
            // shows the rank difference instead of stars.
            bottomPlayerDockRankItem = GameObjectUtil.InstantiatePrefabInChildren<LobbyLeaderboardRankItemView>(bottomPlayerDock, prefab);
            rankItemHeight = (bottomPlayerDockRankItem.transform as RectTransform).rect.height;
            bottomPlayerDockRankItem.SetDockItem();

            Localization();

            individualsButton.OnClickedEvent += OnIndividualsButtonClicked;
            clansButton.OnClickedEvent += OnClansButtonClicked;

            // Toggle state follows what the service loaded, not which button was pressed. A clan
            // ranking load selects Clans, and a leaderboard load selects Individuals. These
            // handlers are lambdas, so they cannot be unsubscribed with -=.
            Singleton<LeaderboardService>.Instance.OnClanRankingLoadedEvent += data =>
            {
                individualsButton.SetToggleActive(false);
                clansButton.SetToggleActive(true);
            };

            Singleton<LeaderboardService>.Instance.OnLeaderboardLoadedEvent += data =>
            {
                individualsButton.SetToggleActive(true);
                clansButton.SetToggleActive(false);
            };
        }

        private void OnIndividualsButtonClicked()
        {
            Debug.Log("[Leaderboard Rank] Individuals Button Clicked.");

            if (IndividualsButtonClicked != null)
            {
                IndividualsButtonClicked();
            }
        }

        private void OnClansButtonClicked()
        {
            Debug.Log("[Leaderboard Rank] Clans Button Clicked.");
            if (ClansButtonClicked != null)
            {
                ClansButtonClicked();
            }
        }
        
        private void Start()
        {
            // The handler ignores its argument, so any vector works to set the dock's first
            // visibility.
            OnScrollViewValueChanged(Vector2.one);
        }

        private void Localization()
        {
            nameText.text = LanguageManager.Instance.GetTextValue("Name");
            rankText.text = LanguageManager.Instance.GetTextValue("Rank");
            trophyText.text = LanguageManager.Instance.GetTextValue("Trophy");
        }

        public void SetRankItems(ITrophyLeadboardPlayerData[] arr)
        {
            // Cleared before the rebuild so a row from the previous data set cannot keep the dock
            // showing.
            playerRankItemInGrid = null;
            UpdateGrid(arr);
        }

        protected override void OnUpdateGridCompleted()
        {
            // Row positions change after a rebuild, so the dock check runs again.
            OnScrollViewValueChanged(Vector2.one);
        }

        public void SetCategories(ClientLeaderboardType type)
        {
            switch (type)
            {
                // Tournament and friends boards hide both toggles; every other type shows them.
                case ClientLeaderboardType.TOURAMENT:
                case ClientLeaderboardType.FRIENDS:
                {
                    individualsButton.gameObject.SetActive(false);
                    clansButton.gameObject.SetActive(false);
                    break;
                }
                default:
                {
                    individualsButton.gameObject.SetActive(true);
                    clansButton.gameObject.SetActive(true);
                    break;
                }
            }
        }

        public void SetTrophyIcon(ClientLeaderboardType type)
        {
            tournamentTrophyIcon.gameObject.SetActive(type == ClientLeaderboardType.TOURAMENT);
            globalTrophyIcon.gameObject.SetActive(type != ClientLeaderboardType.TOURAMENT);
        }

        protected override void RegisterEvents(LobbyLeaderboardRankItemView item)
        {
            item.OnRequestViewProfileEvent += OnRequestProfilePopup;
        }

        protected override void SetItemActive(LobbyLeaderboardRankItemView item, bool flag, int idx)
        {
            item.SetActive(flag);
            // Hidden rows are parked under pooledGrid and active ones moved back under grid. The
            // sibling index then sets the row order and, through InitRankItemColors, the row's
            // background parity.
            item.transform.SetParent(flag ? grid.transform : pooledGrid.transform, false);
            item.transform.SetSiblingIndex(idx);
        }

        protected override void UpdateItem(LobbyLeaderboardRankItemView item, ITrophyLeadboardPlayerData data)
        {
            if (data.IsMyPlayer)
            {
                // The player's row is remembered for the dock check, and the dock is given the
                // same data so it mirrors the row.
                playerRankItemInGrid = item;
                bottomPlayerDockRankItem.UpdateItem(data);                
            }
                
            item.UpdateItem(data);
        }

        private void OnRequestProfilePopup(long playerId)
        {
            if (OnRequestProfilePopupEvent != null)
            {
                OnRequestProfilePopupEvent(playerId);
            }
        }

        private void OnScrollViewValueChanged(Vector2 vec2)
        {
            // The dock is shown only when the player's row bottom is lower in world y than the
            // dock's bottom, because UI y grows upward. For example, a row bottom at -120 against
            // a dock bottom at -100 shows the dock; scrolling the row up to -90 hides it.
            bottomPlayerDockRankItem.SetActive(playerRankItemInGrid != null && playerRankItemInGrid.bottomWorldPos.y < bottomPlayerDockRankItem.bottomWorldPos.y);
        }

        public void SetActive(bool flag)
        {
            canvasGroup.alpha = flag ? 1 : 0;
            canvasGroup.interactable = flag;
            canvasGroup.blocksRaycasts = flag;
        }
    }

    /// <summary>
    /// Reward row for one rank or a range. It shows the reward image, the rank text and lit stars,
    /// and on click it shows a tooltip bubble describing the reward.
    /// </summary>
    public class LobbyLeaderboardRewardItemView : MonoBehaviour
    {
        public RewardImageView rewardView;
        public TextMeshProUGUI rankText;
        public StarView[] Stars;
        private Button buttonBg;

        public BubbleMsgViewData bubbleViewData;

        /// <summary>
        /// Indexed by the last digit minus one, with index 3 ("th") as the fallback suffix.
        /// </summary>
        private string[] OrdinalArray = new string[] { "st", "nd", "rd", "th" };
        private const string RANK_FORMAT = "{0} - {1}";
        private string rankString;
        private string bubbleText;
        private int starCount;
        private string bubbleRankString = string.Empty;
        private string bubbleTop3Format;
        private string bubbleOtherFormat;

        private Calleza.Packets.LeaderboardRewardInfo rewardInfo;

        /// <summary>
        /// Both properties read rewardInfo on every access, so they need UpdateItem to have run
        /// first.
        /// </summary>
        private Calleza.Enums.ProductType rewardType { get { return rewardInfo.reward.GetRewardImageType(false); } }
        private Calleza.Enums.FishBowlRarity rarity { get { return rewardInfo.reward.rarity; } }

        private void Awake()
        {
            buttonBg = GetComponent<Button>();
            buttonBg.onClick.AddListener(OnClick);
            bubbleTop3Format = LanguageManager.Instance.GetTextValue("TournamentReward_BubbleTop3");
            bubbleOtherFormat = LanguageManager.Instance.GetTextValue("TournamentReward_BubbleOther");
        }

        public void UpdateItem(Calleza.Packets.LeaderboardRewardInfo item)
        {
            rewardInfo = item;
            rewardView.SetRewardData(item.reward);
            // A single rank shows as "2" with bubble rank "2nd". A range such as 4–10 shows as "4
            // - 10" with bubble rank "4th - 10th".
            if(item.posStart == item.posEnd)
            {
                rankString = item.posStart.ToString();
                bubbleRankString = GetOrdinalStringFor(item.posStart);
            }
            else
            {
                rankString = string.Format(RANK_FORMAT, item.posStart, item.posEnd);
                bubbleRankString = string.Format(RANK_FORMAT, GetOrdinalStringFor(item.posStart), GetOrdinalStringFor(item.posEnd));
            }
            rankText.text = rankString;            
            Debug.Log("Star Count: " + item.awards);
            starCount = item.awards;
            // The first `awards` stars are shown and lit and the rest are hidden. With awards = 2
            // and three stars, stars 0 and 1 show and star 2 is hidden.
            for (int i = 0; i < Stars.Length; i++)
            {
                StarView star = Stars[i];
                if(starCount > i)
                {
                    star.gameObject.SetActive(true);
                    star.EnableStar(true);
                }
                else
                {
                    star.gameObject.SetActive(false);
                }
            }
            // Must run after starCount and bubbleRankString are set, since the bubble text is
            // built from both.
            UpdateRewardText();
        }

        private void UpdateRewardText()
        {
            // CHIPS and PREMIUM_CURRENCY are both treated as currency. The amount shown is the max
            // of the first GOLD or PREMIUM_CURRENCY reward entry. CHIPS takes the gold title and
            // the other currency type takes the shell title.
            var hasPremiumCurency = rewardType == Calleza.Enums.ProductType.PREMIUM_CURRENCY || rewardType == Calleza.Enums.ProductType.CHIPS;
            var minVal = 0;
            string rewardTypeStr;
            if (hasPremiumCurency)
            {
                var reward = rewardInfo.reward.rewards.FirstOrDefault(x => x.type == Calleza.Enums.FishBowlRewardType.GOLD ||
                                                                        x.type == Calleza.Enums.FishBowlRewardType.PREMIUM_CURRENCY);
                minVal = reward.max;
                rewardTypeStr = rewardType == Calleza.Enums.ProductType.CHIPS ? LanguageManager.Instance.GetTextValue("FishBowlReward_GoldTitle")
                                                                             : LanguageManager.Instance.GetTextValue("FishBowlReward_ShellTitle");
            }
            else
            {
                // Non-currency rewards show an amount of 1, titled by the rarity key built from
                // the enum name.
                minVal = 1;
                rewardTypeStr = LanguageManager.Instance.GetTextValue("FishBowlRarity_" + rewardInfo.reward.rarity);
            }

            if(starCount > 0)
            {
                // With stars, the top-three format gets rank, star count, amount and type, and the
                // result is pluralized by the star count. The other format has no star slot.
                bubbleText = StringUtil.GetPluralString(string.Format(bubbleTop3Format, bubbleRankString, starCount, minVal, rewardTypeStr), starCount);
            }
            else
            {
                bubbleText = string.Format(bubbleOtherFormat, bubbleRankString, minVal, rewardTypeStr);
            }
        }

        private void OnClick()
        {
            // The bubble text was prepared in UpdateItem, so a click only forwards it to the
            // tooltip service.
            var action = new LobbyTutorialAction(bubbleViewData, bubbleText);
            Singleton<TooltipService>.Instance.ShowTooltip(action, null);
        }

        private string GetOrdinalStringFor(int no)
        {
            // Last digits 1–3 take st/nd/rd unless the last two digits are 11–13, and everything
            // else takes "th". So 1→1st, 22→22nd, 13→13th, 112→112th and 20→20th.
            int rem = no % 10;
            if (rem != 0 && rem <= 3)
            {
                int lastTwo = no % 100;
                if(lastTwo < 11 || lastTwo > 13)
                    return string.Format("{0}{1}", no, OrdinalArray[rem - 1]);
            }

            return string.Format("{0}{1}", no, OrdinalArray[3]);
        }
    }

    /// <summary>
    /// Reward list: three fixed views for ranks 1–3, plus a grid for the remaining reward ranges.
    /// </summary>
    public class LobbyLeaderboardRewardPanelView : GridView<LobbyLeaderboardRewardItemView, Calleza.Packets.LeaderboardRewardInfo>
    {
        public Text rewardTitleText;
        public LobbyLeaderboardRewardItemView[] top3rewardViews;
        private const string REWARD_TITLE_LOCALIZATION_KEY_FORMAT = "RewardTitle_{0}";

        public CanvasGroup canvasGroup;

        public void UpdateRewardItems(ClientLeaderboardType type, Calleza.Packets.LeaderboardRewardInfo[] arr)
        {
            // The title key ends with the leaderboard type's enum name.
            rewardTitleText.text = LanguageManager.Instance.GetTextValue(string.Format(REWARD_TITLE_LOCALIZATION_KEY_FORMAT, type));
            UpdateGrid(arr);
        }

        protected override void UpdateGrid(Calleza.Packets.LeaderboardRewardInfo[] arr)
        {
            for (int i = 0; i < top3rewardViews.Length; i++)
            {
                var rank = i + 1;
                // Each top slot prefers an entry exactly for its rank and otherwise takes the
                // range covering it. A copy pinned to that single rank is then built, so with
                // entries 1–1 and 2–3, slot 3 reuses the 2–3 reward shown as rank "3".
                var item = arr.FirstOrDefault(info => rank == info.posStart && rank == info.posEnd);
                if(item == null)
                {
                    item = arr.FirstOrDefault(info => rank >= info.posStart && rank <= info.posEnd);
                }
                var top3item = new Calleza.Packets.LeaderboardRewardInfo()
                {
                    rankingType = item.rankingType,
                    posStart = rank,
                    posEnd = rank,
                    reward = item.reward,
                    awards = item.awards
                };

                UpdateItem(top3rewardViews[i], top3item);
            }

            var list = arr.ToList();
            // Only entries lying wholly inside 1–3 are dropped. A 2–3 entry is removed, but a 3–10
            // entry stays, so rank 3 then appears both in a top slot and in the grid.
            list.RemoveAll(info => info.posStart >= 1 && info.posEnd <= 3);
            base.UpdateGrid(list.ToArray());
        }

        protected override void UpdateItem(LobbyLeaderboardRewardItemView item, Calleza.Packets.LeaderboardRewardInfo data)
        {
            item.UpdateItem(data);
        }

        public void SetActive(bool flag)
        {
            canvasGroup.alpha = flag ? 1 : 0;
            canvasGroup.interactable = flag;
            canvasGroup.blocksRaycasts = flag;
        }
    }

    /// <summary>
    /// Fills every rule and tier label once in Awake from fixed localization keys.
    /// </summary>
    public class LobbyLeaderboardRulePanel : BasicView
    {
        public Text tipText;
        public Text tipDetailsText;
        public Text bronzeText;
        public Text silverText;
        public Text goldText;
        public Text diamondText;
        public Text legendaryText;

        public Text descText1;
        public Text descText2;
        public Text descText3;

        public Text legendaryRewardText;

        private void Awake()
        {
            tipText.text = GetLocalization("tournament_tips");
            tipDetailsText.text = GetLocalization("tournament_tips_details");
            bronzeText.text = GetLocalization("tournament_tier_BRONZE");
            silverText.text = GetLocalization("tournament_tier_SILVER");
            goldText.text = GetLocalization("tournament_tier_GOLD");
            diamondText.text = GetLocalization("tournament_tier_DIAMOND");
            legendaryText.text = GetLocalization("tournament_tier_LEGENDARY");

            descText1.text = GetLocalization("Tournament_Rule0");
            descText2.text = GetLocalization("Tournament_Rule1");
            descText3.text = GetLocalization("Tournament_Rule2");

            legendaryRewardText.text = GetLocalization("tournament_legendary_reward");
        }
    }
}
