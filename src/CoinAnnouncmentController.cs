/*
 * Coin announcements: each eaten coin can queue the KING_OF_COINS or CHA_CHING entry configured
 * for its coin type. The first coin also opens a counting window that queues COIN_GLORY if enough
 * coins arrive before the window's time runs out. The configuration lives on AnnouncmentService.
 * The value queued is the CoinAnnouncmentType, which picks the sprite shown. Two coin images fly
 * out to their default positions when shown and back to the centre during the back animation.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using EatMe.Scripts.Util;
using System.Linq;
using System.Collections.Generic;
using BranoVex.Util.TaskManager;

public class CoinAnnouncmentController : AnnouncmentController {
    [Serializable]
    public struct CoinAnnouncment {
        public CoinAnnouncmentType announcmentType;
        public CoinType coinType;
        public int count;
        public float time;
    }

    public enum CoinAnnouncmentType {
        KING_OF_COINS,
        CHA_CHING,
        COIN_GLORY,
    }

    public enum CoinType {
        ANY,
        COIN_1,
        COIN_2,
        COIN_3,
        TREASURE_BOX_1,
        TREASURE_BOX_2,
    }

    public List<Sprite> coinImages;
    public Image coinText, coinLeft, coinRight;
    public Vector3 coinLeftDefaultPos, coinRightDefaultPos;

    public override AnnouncmentType announcementType { get { return AnnouncmentType.COIN; } }
    /// <summary>
    /// FirstOrDefault gives a zeroed struct when no COIN_GLORY entry is configured.
    /// </summary>
    CoinAnnouncment coinGloryAnnouncment { get { return coinAnnouncments.FirstOrDefault(coin => coin.announcmentType == CoinAnnouncmentType.COIN_GLORY); } }
    List<CoinAnnouncment> coinAnnouncments { get { return MonoSingleton<AnnouncmentService>.Instance.coinAnnouncments; } }

    float coinTimer;
    bool coinProcessing;
    int coinCount;


    protected override void Awake() {
        base.Awake();
        iTween.Init(coinLeft.gameObject);
        iTween.Init(coinRight.gameObject);
        SetActive(false);
    }

    public override void SetAnnouncmentValue(object value) {
        SetCoinImage((CoinAnnouncmentType)value);
    }

    void SetCoinImage(CoinAnnouncmentType type) {
        // coinImages is indexed by enum position, so it must list KING_OF_COINS, CHA_CHING and
        // COIN_GLORY in that order.
        coinText.sprite = coinImages[(int)type];
        coinText.SetNativeSize();
    }

    protected override void OnActive() {
        // Coins start from the zero local position set in OnDisactive; the tweens are added before
        // base.OnActive so a force stop can destroy them.
        AddTween(iTween.MoveTo(coinLeft.gameObject, iTween.Hash("position", coinLeftDefaultPos, "time", .75f, "easetype", iTween.EaseType.easeOutBack, "islocal", true)));
        AddTween(iTween.MoveTo(coinRight.gameObject, iTween.Hash("position", coinRightDefaultPos, "time", .75f, "easetype", iTween.EaseType.easeOutBack, "islocal", true)));
        base.OnActive();
    }

    protected override void OnDisactive() {
        base.OnDisactive();
        coinLeft.transform.localPosition = Vector3.zero;
        coinRight.transform.localPosition = Vector3.zero;
    }

    protected override void OnStartBackAnimation() {
        AddTween(iTween.MoveTo(coinLeft.gameObject, iTween.Hash("position", Vector3.zero, "time", .75f, "easetype", iTween.EaseType.easeInBack, "islocal", true)));
        AddTween(iTween.MoveTo(coinRight.gameObject, iTween.Hash("position", Vector3.zero, "time", .75f, "easetype", iTween.EaseType.easeInBack, "islocal", true)));
    }

    public void EatCoin(int coinType) {
        if(!coinProcessing) {
            coinCount = 0;
            coinTimer = 0;
            coinProcessing = true;
            // CoinUpdate is registered as a repeating task; its return value reports whether the
            // counting window is still open.
            MonoSingleton<UnityTaskManager>.Instance.AddRepetableTask(CoinUpdate, 0, false);
        }
        coinCount++;

        coinAnnouncments.ForEach((coin) => {
            // coinType is compared as an int, so 1 matches COIN_1; COIN_GLORY entries are left to
            // CoinUpdate.
            if((int)coin.coinType == coinType && coin.announcmentType != CoinAnnouncmentType.COIN_GLORY) {
                CreateAnnouncment(coin.announcmentType);
            }
        });
    }

    bool CoinUpdate() {
        if(coinProcessing) {
            coinTimer += Time.deltaTime;
            // E.g. with count 5 and time 3, a fifth coin within 3 s queues COIN_GLORY and ends the
            // window; otherwise the window closes once 3 s pass.
            if(coinCount >= coinGloryAnnouncment.count){
                CreateAnnouncment(coinGloryAnnouncment.announcmentType);
                coinProcessing = false;
            } else {
                coinProcessing = coinTimer < coinGloryAnnouncment.time;
            }
        }
        return coinProcessing;
    }

    public override void ForceStopAnnouncment() {
        base.ForceStopAnnouncment();
        // Also ends any open counting window, so the next coin starts a fresh count.
        coinProcessing = false;
    }
}
