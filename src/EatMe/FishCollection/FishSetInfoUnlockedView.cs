/*
 * Fills a panel that describes one evolution and its skill. UpdateView stores the evolution packet
 * and its skill, then writes the cost, max size and description, the skill name, description and
 * icon, and four skill attribute rows. It then resets the skill area to the description side and
 * shows the panel only when the evolution is unlocked. While locked, cost and max size read "?".
 * Awake wires the skill-area toggle and two tooltip buttons and looks up both tooltip texts once,
 * and later clicks reuse them.
 */
using System.Collections.Generic; 
using System;
using System.Linq;
using Calleza.Packets;
using Calleza.Enums;
using BranoVex.Audio;
using BranoVex.Util;
using BranoVex.Util.TaskManager;
using EatMe.Character;
using EatMe.Scripts.Util;
using EatMe.Scripts.GameData;
using UnityEngine;
using UnityEngine.UI;
using TMPro; 
using SmartLocalization;
using EatMe.Tutorial;
using EatMe.UI;
using EatMe.UI.Bubble;
using EatMe.Util;


namespace EatMe.FishCollection{
	public partial class FishSetInfoUnlockedView : BasicView{
		public Text CostTitle;
		public TextMeshProUGUI CostValue;
		public Text MaxSizeTitle;
		public TextMeshProUGUI MaxSizeValue;
		public Text DescriptionText;

		public Text SkillTitle;
		public Text SkillName;
		public Text SkillDesc;
		public Image SkillIcon;
		public Text modelName;
		[SerializeField] private Button maxSizeTooltipButton;
		[SerializeField] private Button evolutionCostTooltipButton;
		public Button SkillAreaToggleButton;
		public GameObject SkillDescGroup;
		public GameObject SkillAttributesGroup;
		public GameObject SkillAttributesViewGrid;
		public SkillAttributesView SkillAttributesViewPrefab;
		[SerializeField] private BubbleMsgViewData maxSizeInfoBubbleMsgView;
		[SerializeField] private BubbleMsgViewData evolutionCostInfoBubbleMsgView;

		/// <summary>
		/// Set only by UpdateView and read by IsEvoUnlocked and every Update helper, so those
		/// helpers rely on UpdateView having stored a packet first.
		/// </summary>
		EvolutionDataPacket evolutionInfo;
		SM_SKILL_INFO skillInfo;

		const string QUESTION_MARK = "?";

		string maxSizeTooltipText;
		string evolutionCostTooltipText;
		protected List<SkillAttributesView> SkillAttributesViewList = new List<SkillAttributesView>();

		/// <summary>
		/// True means the attributes group is showing and the description group is hidden;
		/// UpdateView resets it to false for each new packet.
		/// </summary>
		bool showSkillAttributes = false;

		bool IsEvoUnlocked => evolutionInfo.IsUnlocked;

		void Awake(){
			SkillAreaToggleButton.onClick.AddListener(OnSkillAreaToggleClicked);
			maxSizeTooltipButton.onClick.AddListener(ShowMaxSizeTooltip);
			evolutionCostTooltipButton.onClick.AddListener(ShowEvolutionCostTooltip);
			maxSizeTooltipText = LanguageManager.Instance.GetTextValue("MaxSizeTooltipInfo");
			evolutionCostTooltipText = LanguageManager.Instance.GetTextValue("EvolutionCostTooltipInfo");
		}

		void OnSkillAreaToggleClicked()
		{
			UpdateSkillAreaView(!showSkillAttributes);
		}

		/// <summary>
		/// Activates exactly one of the two groups, and the stored flag lets the toggle button flip
		/// to the other side.
		/// </summary>
		protected void UpdateSkillAreaView(bool flag)
		{
			showSkillAttributes = flag;
			SkillDescGroup.SetActive(!showSkillAttributes);
			SkillAttributesGroup.SetActive(showSkillAttributes);
		}

		/// <summary>
		/// New rows are appended, so the returned row lands at index i only when i equals the list
		/// count. UpdateSkillAttributesView asks for 0 to 3 in order, which builds four rows on the
		/// first call and reuses them afterwards.
		/// </summary>
		protected SkillAttributesView GetSkillAttributesView(int i)
		{
			if (i < SkillAttributesViewList.Count) {
                return SkillAttributesViewList[i];
            }

            var skillAttributesView = GameObjectUtil.InstantiatePrefabInChildren(SkillAttributesViewGrid, SkillAttributesViewPrefab);
            SkillAttributesViewList.Add(skillAttributesView);
            return skillAttributesView;
		}

		protected void UpdateSkillAttributesView()
		{
			var cooldownView = GetSkillAttributesView(0);
			var foodCostView = GetSkillAttributesView(1);
			var statView = GetSkillAttributesView(2);
			var stat2View = GetSkillAttributesView(3);
			
			// Casting to float before dividing keeps fractions: 2500 ms becomes 2.5 rather than 2.
			cooldownView.SetAttributes(SkillAttributesType.COOLDOWN, (float)skillInfo.cooldownMs / 1000);
			// The modifier is scaled by 100, so 0.15 is passed as 15.
			foodCostView.SetAttributes(SkillAttributesType.FOODCOST, skillInfo.foodCostMod * 100);
			// The raw stat type numbers are cast directly into SkillAttributesType, so they must
			// match that enum's values.
			statView.SetAttributes((SkillAttributesType)skillInfo.statType, skillInfo.statValue);
			stat2View.SetAttributes((SkillAttributesType)skillInfo.statType2, skillInfo.statValue2);
		}

		public void UpdateView(EvolutionDataPacket info){
			evolutionInfo = info;
			skillInfo = info.skill;
			modelName.text = info.Name;
			UpdateEvolutionInfo();
			UpdateSkillInfoView();
			UpdateSkillAttributesView();
			UpdateSkillAreaView(false);
			// Runs last, so the contents are written even when the panel is then hidden for a
			// locked evolution.
			UpdateUnlockViewVisible();
		}

		protected void UpdateSkillInfoView(){
			SkillName.text = skillInfo.name;
			SkillDesc.text = skillInfo.description;
			SkillIcon.sprite = GetSkillIconSprite(evolutionInfo.FishType);
		}

		protected Sprite GetSkillIconSprite(FishType type)
		{
			return BranoVex.Util.Singleton<ResourcesService>.Instance.GetSkillIconSprite(type);
		}

		protected void UpdateEvolutionInfo(){
			CostValue.text = IsEvoUnlocked ? evolutionInfo.EvolutionFoodCost.ToString() : QUESTION_MARK;
			MaxSizeValue.text = IsEvoUnlocked ? evolutionInfo.maxFoodCount.ToString(): QUESTION_MARK;
			DescriptionText.text = evolutionInfo.Description;
		}

		protected void UpdateUnlockViewVisible(){
			SetActive(IsEvoUnlocked);
		}

		private void ShowMaxSizeTooltip()
		{
			BranoVex.Util.Singleton<TooltipService>.Instance.ShowTooltip(new LobbyTutorialAction(maxSizeInfoBubbleMsgView, maxSizeTooltipText), null);
		}

		private void ShowEvolutionCostTooltip()
		{
			BranoVex.Util.Singleton<TooltipService>.Instance.ShowTooltip(new LobbyTutorialAction(evolutionCostInfoBubbleMsgView, evolutionCostTooltipText), null);
		}
	}
}
