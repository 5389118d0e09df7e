// Stand-in for the TJ ad SDK and its GameAddSet set-up: an ad service, not rebuilt. There is no ad network
// here: a rewarded ad answers 没有广告 (no ad) unless a test's own call sets TJAds.rewardAnswer.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace TJ.DevKit
{
    public enum EventType
    {
        发放奖励,
        不发奖励,
        没有广告,
    }

    public sealed class TJSDKBase
    {
        public static readonly TJSDKBase Instance = new TJSDKBase();

        public void Setup() => Debug.Log("[sdk] TJSDK set up, no ad network");
    }

    public static class TJDK
    {
        public static string GO => "[sdk] TJDK ready";
    }
}

public enum GameSDKState
{
    None,
    Ads,
    Pay,
    PayAndAds,
    Test,
    Vivo,
}

public enum AdsState
{
    All,
}

public static class TJApp
{
    /// <summary>No vivo channel here.</summary>
    public static string channel = "";

    public static void Quit() => Application.Quit();
}

public static class TJCfg
{
    public static bool adOpen = false;
}

public static class TJAds
{
    public enum Place
    {
        home,
    }

    public sealed class Param
    {
        public Dictionary<TJ.DevKit.EventType, Action> cbi = new Dictionary<TJ.DevKit.EventType, Action>();
        public Place place;
    }

    /// <summary>What a rewarded ad answers: no ad, unless a test sets another answer.</summary>
    public static TJ.DevKit.EventType rewardAnswer = TJ.DevKit.EventType.没有广告;

    public static void ShowReward(Param param)
    {
        if (param.cbi.TryGetValue(rewardAnswer, out var callback))
        {
            callback();
        }
    }

    public static void ShowBanner(Param param) { }
    public static void ShowNormal() { }
    public static void RemoveBanner() { }
}

public sealed class GameAddSet
{
    public static readonly GameAddSet Instance = new GameAddSet();

    /// <summary>Test: the state without an ad network, in which the scripts give rewards directly.</summary>
    public static GameSDKState sdkState = GameSDKState.Test;
    public static AdsState adsState = AdsState.All;

    public void SetUp() => Debug.Log("[sdk] GameAddSet set up, state " + sdkState);

    /// <summary>There is no screen: the toast prints.</summary>
    public void ToastText(string text) => Console.WriteLine("[toast] " + text);
}
