/*
 * Drives the revive prompt shown on death: each enable starts a ten-second countdown and offers a
 * coin revive costing 25 times the revive count and a rewarded-video revive, hiding whichever
 * option is unavailable. Paying, a completed video, Escape or the countdown running out ends the
 * prompt, which either revives the player at the nearest waypoint or starts the death sequence.
 */
using UnityEngine;
using UnityEngine.UI;
using Heyzap;
using System;
using UnityEngine.Analytics;
using SmartLocalization;

public class ReviveScript : MonoBehaviour
{
    private PlayerScript _playScript;
    public Text timer, coinReviveTxt;
    public GameObject coinReviveGO;
    public GameObject videoReviveGO;

    private float endTime;
    /// <summary>
    /// Starts at 1 and is not reset on enable, so revive prices run 25, 50, 75 over this
    /// component's lifetime.
    /// </summary>
    private int revivedTimes = 1;
    private bool reviveAvailable = true;


    void Start()
    {
        print("***** **** **** " + this.GetType().Name + " Start");
        _playScript = DataManager.instance.playerScript;
        // In the premium build, if both options start hidden, the prompt closes at once.
        if (!coinReviveGO.activeInHierarchy && !videoReviveGO.activeInHierarchy && DataManager.FRENCH_PREMIUM_BUILD)
        {
            CloseRevive();
        }

    }

    void OnEnable()
    {
        // Blocks DataManager's back-to-quit handling while the prompt is shown; OnDisable restores
        // it.
        DataManager.instance.backToExit = false;

        endTime = Time.time + 10;
        timer.text = "10";
        reviveAvailable = true;
        coinReviveGO.SetActive(true);
        videoReviveGO.SetActive(true);
        if (SaveGameSystem.getCoins() < CoinsToRevive())
        {
            coinReviveGO.SetActive(false);
        }


        if (DataManager.FRENCH_PREMIUM_BUILD || !HeyzapAdsManager.instance.isRewardedVideoAvailable())
        {
            videoReviveGO.SetActive(false);
        }
        coinReviveTxt.text = coinReviveTxt.GetComponent<LocalizedVariableText>().setVariableAndReturn(CoinsToRevive().ToString());
    }


    void OnDisable()
    {
        DataManager.instance.backToExit = true;
    }

    public int CoinsToRevive()
    {
        return revivedTimes * 25;
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            CloseRevive();
            return;

        }

        if (reviveAvailable)
        {
            // Whole seconds left, from truncating both times: with endTime 13.7 it shows 0 until
            // Time.time reaches 14, where -1 triggers failure.
            int timeToText = (int)endTime - (int)Time.time;
            if (timeToText < 0) { FailedToRevive(); }
            timer.text = timeToText.ToString();
        }
    }

    #region
    public void Revive()
    {
        _playScript.Revive(_playScript.FindClosestWaypoint().position);
        revivedTimes++;

        DataManager.instance._HUDScript.paw.SetActive(true);
        gameObject.SetActive(false);
    }

    #endregion

    void FailedToRevive()
    {
        _playScript.StartDeath();
        gameObject.SetActive(false);
        AnalyticsSystem.Revived(PlayerScript.posScore, SaveGameSystem.getCoins(), AnalyticsSystem.reviveUsed.didntRevive);
    }

    public void VideoRevive()
    {
        // Stops the countdown while the ad plays.
        reviveAvailable = false;
        showRewardedVideo();

    }

    //Pay to revive
    #region Pay to revive
    public void PayToRevive()
    {
        reviveAvailable = false;
        DataManager.instance._HUDScript.Purchase(CoinsToRevive());
        AnalyticsSystem.Revived(PlayerScript.posScore, SaveGameSystem.getCoins(), AnalyticsSystem.reviveUsed.payedCoins);
        Revive();
        gameObject.SetActive(false);
    }
    #endregion

    public void CloseRevive()
    {
        FailedToRevive();
    }

    private void showRewardedVideo()
    {
        HZIncentivizedAd.AdDisplayListener listener = delegate (string adState, string adTag)
        {
            // Other ad states are ignored, and the prompt stays open.
            if (adState.Equals("incentivized_result_complete"))
            {
                DataManager.instance.VideoReward(true);
                AnalyticsSystem.Revived(PlayerScript.posScore, SaveGameSystem.getCoins(), AnalyticsSystem.reviveUsed.watchedVideo);
                Revive();
            }
            else if (adState.Equals("incentivized_result_incomplete"))
            {
                FailedToRevive();
            }
        };
        HeyzapAdsManager.instance.showRewardedVideo(listener);


    }
}
