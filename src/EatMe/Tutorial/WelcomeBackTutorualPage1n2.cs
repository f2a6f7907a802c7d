/*
 * Tutorial page for steps 0 and 1, showing a piranha icon and a grid of four items. Step 0 places
 * the icon and the grid at their start markers, and step 1 tweens them to their end markers. In
 * both cases PageAnimationCompleted is called after one second. The fish icon is loaded while the
 * page is shown and unloaded when it is hidden.
 */
using UnityEngine;
using System.Collections;

namespace EatMe.Tutorial
{
	public class WelcomeBackTutorualPage1n2 : WelcomeBackTutorialPage
	{
		public FishIcon fishIcon;
		public Transform fishIconFrom;
		public Transform fishIconTo;
		public Transform gridFrom;
		public Transform gridTo;
		public GameObject gridPanel;
		public GameObject itemGrid;
		public ItemView itemPrefab;
		
		private int currentPage;
		
		void Awake()
		{
			InitItems();
			fishIcon.SetFish(global::EatMe.Character.FishType.Piranha, 0, 0);	
		}
		
		private void InitItems()
		{
			// Four item requirement entries; Awake builds each one into its own ItemView under
			// itemGrid.
			var itemsReq = new FishCollection.ItemRequiredStatus[]{
				new FishCollection.ItemRequiredStatus(10010, 0),
				new FishCollection.ItemRequiredStatus(10020, 0),
				new FishCollection.ItemRequiredStatus(10030, 0),
				new FishCollection.ItemRequiredStatus(10040, 0)
			};
			
			for(int i=0; i < itemsReq.Length; i++)
			{
				var itemViewGO = GameObjectUtil.InstantiatePrefabInChildren<ItemView>(itemGrid,itemPrefab);
				itemViewGO.SetItemData(itemsReq[i]);
			}
		}
		
		public override void StartTutorial (int page)
		{
			SetActive(page == 0 || page == 1);
			if(page == 0 || page == 1)
			{
				// Stored before the base StartTutorial call because StartAnimation branches on it.
				currentPage = page;
				StartTutorial();
			}
		}
		
		public override void SetActive (bool flag)
		{
			base.SetActive (flag);
			if(flag)
				fishIcon.SetFish(global::EatMe.Character.FishType.Piranha, 0, 0);	
			else
				fishIcon.UnloadFishIcon();
		}
		
		protected override IEnumerator StartAnimation ()
		{
			if(currentPage == 0)
				yield return StartCoroutine (Page1());
			else
				yield return StartCoroutine (Page2());
		}
		
		protected IEnumerator Page1 ()
		{
			fishIcon.transform.localPosition = fishIconFrom.localPosition;
			gridPanel.transform.localPosition = gridFrom.localPosition;
			
			yield return new WaitForSeconds(1f);
			
			PageAnimationCompleted();
		}
		
		protected IEnumerator Page2 ()
		{			
			// Both tweens use local coordinates, matching the localPosition values of the end
			// markers.
			iTween.MoveTo(fishIcon.gameObject, iTween.Hash("position", fishIconTo.localPosition, "islocal", true));
			iTween.MoveTo(gridPanel, iTween.Hash("position", gridTo.localPosition, "islocal", true));
			
			yield return new WaitForSeconds(1f);
			
			PageAnimationCompleted();
		}
	}
	
}
