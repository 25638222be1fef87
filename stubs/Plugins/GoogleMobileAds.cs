// Stand-in for the Google Mobile Ads SDK (GoogleMobileAds.Api; no network here): the members CAdMob calls.
// A load succeeds in the next frame step (UnityEngine.Host.TweenStep); Show prints "[ads] show interstitial" / "[ads] show rewarded" and one
// simulated (unscaled) second later a rewarded ad pays its reward ("[ads] reward") and the ad closes
// ("[ads] closed", OnAdFullScreenContentClosed). Loads print "[ads] request interstitial" / "[ads] request rewarded".
// Callbacks run on the main thread, in that frame step.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public class InitializationStatus
    {
    }

    public class AdRequest
    {
    }

    public class AdError
    {
        readonly string m_Message;
        public AdError(string message) { m_Message = message; }
        public string GetMessage() { return m_Message; }
    }

    public class LoadAdError : AdError
    {
        public LoadAdError(string message) : base(message) { }
    }

    public class Reward
    {
    }

    public static class MobileAds
    {
        static readonly List<KeyValuePair<float, Action>> s_Pending = new List<KeyValuePair<float, Action>>();
        static int s_Frame;

        /// Runs action in the frame step once that many unscaled seconds have passed (0: this frame's step,
        /// or the next one when asked from a step). What was pending when the host reset (the frame count
        /// went back) is dropped.
        internal static void Later(float seconds, Action action)
        {
            Host.TweenStep -= Update;   // hooked once, and again should the host have dropped it
            Host.TweenStep += Update;
            CheckReset();
            s_Pending.Add(new KeyValuePair<float, Action>(Time.unscaledTime + seconds - 0.0001f, action));
        }

        static void CheckReset()
        {
            if (Time.frameCount < s_Frame)
                s_Pending.Clear();
            s_Frame = Time.frameCount;
        }

        static void Update()
        {
            CheckReset();
            foreach (var p in s_Pending.ToArray())   // what the callbacks queue waits for the next step
            {
                if (p.Key > Time.unscaledTime) continue;
                s_Pending.Remove(p);
                try { p.Value(); }
                catch (Exception e) { Debug.LogException(e); }
            }
        }

        public static void Initialize(Action<InitializationStatus> initCompleteAction)
        {
            Later(0, () => { if (initCompleteAction != null) initCompleteAction(new InitializationStatus()); });
        }
    }

    /// What interstitial and rewarded ads share: loaded until shown or destroyed, closed a second after Show.
    public abstract class FullScreenAd
    {
        protected bool m_CanShow = true;
        public event Action OnAdFullScreenContentClosed;

        public bool CanShowAd() { return m_CanShow; }
        public void Destroy() { m_CanShow = false; }

        protected static void Load<T>(string kind, Action<T, LoadAdError> callback) where T : FullScreenAd, new()
        {
            Console.WriteLine("[ads] request " + kind);
            MobileAds.Later(0, () => callback(new T(), null));
        }

        protected void Show(string kind, Action onReward)
        {
            if (!m_CanShow) return;
            m_CanShow = false;
            Console.WriteLine("[ads] show " + kind);
            MobileAds.Later(1, () =>
            {
                if (onReward != null) { Console.WriteLine("[ads] reward"); onReward(); }
                Console.WriteLine("[ads] closed");
                if (OnAdFullScreenContentClosed != null) OnAdFullScreenContentClosed();
            });
        }
    }

    public class InterstitialAd : FullScreenAd
    {
        public static void Load(string adUnitId, AdRequest request, Action<InterstitialAd, LoadAdError> adLoadCallback)
        {
            Load<InterstitialAd>("interstitial", adLoadCallback);
        }

        public void Show() { Show("interstitial", null); }
    }

    public class RewardedAd : FullScreenAd
    {
        public static void Load(string adUnitId, AdRequest request, Action<RewardedAd, LoadAdError> adLoadCallback)
        {
            Load<RewardedAd>("rewarded", adLoadCallback);
        }

        public void Show(Action<Reward> userRewardEarnedCallback)
        {
            Show("rewarded", () => { if (userRewardEarnedCallback != null) userRewardEarnedCallback(new Reward()); });
        }
    }
}
