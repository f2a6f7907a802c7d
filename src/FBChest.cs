/*
 * Shows the Facebook connect bonus as "+N" on its child TextMeshPro label. N comes from each game
 * settings packet the lobby service raises. For example, a bonus of 50 displays as "+50".
 */
using EatMe.Scripts.Util;
using BranoVex.Util;
using Calleza.Packets;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class FBChest : MonoBehaviour {

	private TextMeshProUGUI bonusText = null;
	public Button ClickButton;

	private void Awake()
	{
		this.bonusText = GetComponentInChildren<TextMeshProUGUI> ();
		Singleton<LobbyService>.Instance.OnReceivedGameSettingEvent += OnReceiveGameSettings;
	}
	private void OnReceiveGameSettings (SM_GAME_SETTINGS packet)
	{
		// The text is set only when a label was found and a ConfigService instance exists.
		if (this.bonusText != null && MonoSingleton<EatMe.Config.ConfigService>.Instance != null) {
			this.bonusText.text = string.Format ("+{0}", packet.FBConnectBonus);
		}
	}
   
}
