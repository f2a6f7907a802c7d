/*
 * Holds the references for a fish card's progress bar, buttons and texts, and declares events
 * keyed by fish type. On Start it attaches a private handler to the upgrade button.
 */
using UnityEngine;
using UnityEngine.UI;

using EatMe.Character;
using EatMe.FishCollection;

public class FishCardDataView : MonoBehaviour
{
	public Slider ProgressBar;
    public Text ProgressText;
    public Button UpgradeButton;
    public Button UnlockButton;
    public Text UpgradeButtonText;
    public Text UnlockButtonText;
    public Text TimerText;

    public event System.Action<FishType> OnStartUnlockFishEvent;
    public event System.Action<FishType> OnRequestUpgradeFishEvent;
    public event System.Action<FishType> OnRequestShowInfo;
    public event System.Action<FishType> OnRequestShowRequirementInfo;
    public event System.Action<FishType> OnSelectedFish;

    private void Start()
    {
        UpgradeButton.onClick.AddListener(RequestUpgradeFish);
    }

    private void RequestUpgradeFish()
    {

    }

    private string GetTimerString(int time)
    {
        var timerStr = string.Empty;

        return timerStr;
    }
}
