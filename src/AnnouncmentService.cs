/*
 * Queues announcements from all controllers and plays them one at a time. CreateAnnouncment adds
 * to a list kept sorted by type and value. A single SortAndExecute coroutine pops the front entry,
 * shows it with the black overlay, and waits until that controller's isShowing drops before taking
 * the next. Game events for eaten fish, coins and leaderboard moves are forwarded to the
 * controller matching the announcement type. OnGameOver fetches the controllers from
 * GameController, then clears the queue and stops every announcement.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using EatMe.Scripts.Util;
using EatMe.UI.Game;
using UnityEngine;

public class AnnouncmentService : MonoSingleton<AnnouncmentService> {
    //controllers
    public List<KillAnnouncmentController.KillAnnouncment> killAnnouncments;
    public RankupAnnouncmentController.RankupAnnouncment rankupAnnouncment;
    public List<CoinAnnouncmentController.CoinAnnouncment> coinAnnouncments;

    List<Announcment> announcments;
    List<AnnouncmentController> announcementControllers;

    bool isAnnouncementShowing;
    Announcment currentAnnouncement;

    Color black;
    Color hidedblack;

    protected override void Awake() {
        base.Awake();
        announcments = new List<Announcment>();
    }

    public void OnGameOver() {
        if(announcementControllers == null) {
            // The controller list is filled here on the first call, and GetAnnouncmentController
            // searches it by type.
            announcementControllers = BranoVex.Util.Singleton<GameController>.Instance.GetAnnouncmentControllers().ToList();
        }

        StopAllCoroutines();
        announcments.Clear();
        announcementControllers.ForEach(controller => controller.ForceStopAnnouncment());
        isAnnouncementShowing = false;
    }

    public void CreateAnnouncment(Announcment newAnnouncment) {
        if(!isAnnouncementShowing) {
            // StartCoroutine runs the coroutine up to its first yield, so isAnnouncementShowing is
            // already true when another call arrives in the same frame and no second loop starts.
            StartCoroutine(SortAndExecute());
        } else if(currentAnnouncement.announcmentType == AnnouncmentType.LEADERBOARD) {
            currentAnnouncement.announcmentController.ForceStopAnnouncment();
        }
        announcments.Add(newAnnouncment);
        SortAnnouncment();
    }

    private void SortAnnouncment() {
        // Distinct drops entries that are equal in controller, type and value.
        announcments = announcments.Distinct().ToList();
        announcments.Sort((Announcment a, Announcment b) => {
            // Order follows the AnnouncmentType declaration. Within one type, KILL_COUNT and
            // LEADERBOARD play the lower value first and other types the higher value first; e.g.
            // coin values 2 and 0 play 2, then 0.
            int result = a.announcmentType.CompareTo(b.announcmentType);
            if(result == 0 && a.announcmentValue != null) {
                if(a.announcmentType == AnnouncmentType.KILL_COUNT || a.announcmentType == AnnouncmentType.LEADERBOARD) {
                    result = ((int)a.announcmentValue).CompareTo((int)b.announcmentValue);
                } else {
                    result = ((int)b.announcmentValue).CompareTo((int)a.announcmentValue);
                }
            }
            return result;
        });
    }

    T GetAnnouncmentController<T>(AnnouncmentType type) where T : AnnouncmentController {
        return (T)announcementControllers.FirstOrDefault(controller => controller.announcementType == type);
    }

    private IEnumerator SortAndExecute() {
        isAnnouncementShowing = true;

        // Waiting here lets announcements added during the same frame reach the list before the
        // first pick.
        yield return new WaitForEndOfFrame();

        while(announcments.Count > 0) {
            yield return new WaitForEndOfFrame();
            currentAnnouncement = announcments[0];
            currentAnnouncement.announcmentController.SetAnnouncmentValue(currentAnnouncement.announcmentValue);
            currentAnnouncement.announcmentController.ShowAnnouncment();
            announcments.RemoveAt(0);
            GetAnnouncmentController<BlackTransparentController>(AnnouncmentType.BLACK_TRANSPARENT).ShowAnnouncment();
            // Only the main announcement is waited on; the overlay runs on its own coroutine.
            while(currentAnnouncement.announcmentController.isShowing) {
                yield return null;
            }
        }
        isAnnouncementShowing = false;
    }

    public void AddFishCount() {
        GetAnnouncmentController<KillAnnouncmentController>(AnnouncmentType.KILL_COUNT).AddFishCount();
    }

    public void OnLeaderboardPositionChanged(int prev, int curr) {
        GetAnnouncmentController<RankupAnnouncmentController>(AnnouncmentType.RANK_UP).OnLeaderboardPositionChanged(prev, curr);
        GetAnnouncmentController<LeaderboardAnnouncmentController>(AnnouncmentType.LEADERBOARD).LeaderboardUpdate(prev,curr);
    }

    public void EatCoin(int coinType) {
        GetAnnouncmentController<CoinAnnouncmentController>(AnnouncmentType.COIN).EatCoin(coinType);
    }
}
