// Stand-in for the welvabex SDK (LyGames, LyAds, LyAccount): prints each call; ads and sign-in answer at once, as LY_AD / LY_SAFE_INSETS say.
using System;

namespace welvabex
{
    public struct Rect
    {
        public int left, top, right, bottom;
    }

    public class LoginInfo
    {
        public string openId;
    }

    public static class LyGames
    {
        public static void showToast(string msg) { Console.WriteLine("[LyGames] showToast " + msg); }

        public static void setUserAgreement(bool agree) { Console.WriteLine("[LyGames] setUserAgreement " + (agree ? "true" : "false")); }

        public static void openUserAgreement() { Console.WriteLine("[LyGames] openUserAgreement"); }

        public static void openPrivacyPolicy() { Console.WriteLine("[LyGames] openPrivacyPolicy"); }

        public static Rect getSafeInsets()
        {
            string[] v = (Environment.GetEnvironmentVariable("LY_SAFE_INSETS") ?? "0,0,0,0").Split(',');
            Rect r = new Rect { left = int.Parse(v[0]), top = int.Parse(v[1]), right = int.Parse(v[2]), bottom = int.Parse(v[3]) };
            Console.WriteLine($"[LyGames] getSafeInsets {r.left},{r.top},{r.right},{r.bottom}");
            return r;
        }
    }

    public static class LyAds
    {
        public static void openAd(string adId) { Console.WriteLine("[LyAds] openAd " + adId); }

        // 激励视频：LY_AD=none 无广告，early 提前关闭（无奖励）
        public static void openAd(string adId, OpenAdResultCallback opened, OnAdClosedCallback closed)
        {
            openAd(adId);
            string ad = Environment.GetEnvironmentVariable("LY_AD");
            opened(ad != "none");
            if (ad != "none") closed(ad != "early");
        }

        public static void closeAllBannerAd() { Console.WriteLine("[LyAds] closeAllBannerAd"); }

        public static void openExpressAd(string adId, int width, int height, int left, int top, OpenAdResultCallback opened, OnAdClosedCallback closed)
        {
            Console.WriteLine($"[LyAds] openExpressAd {adId} {width} {height} {left} {top}");
            opened(Environment.GetEnvironmentVariable("LY_AD") != "none");
        }

        public static void loadExpressAd(string adId, int width, int height) { Console.WriteLine($"[LyAds] loadExpressAd {adId} {width} {height}"); }

        public static void closeAd(string adId) { Console.WriteLine("[LyAds] closeAd " + adId); }
    }

    public static class LyAccount
    {
        public static bool isSupportLogin(string platform)
        {
            Console.WriteLine("[LyAccount] isSupportLogin " + platform);
            return true;
        }

        // 本机固定的一个用户
        public static void login(string platform, OnLoginSuccessListener success, OnLoginFailListener fail)
        {
            Console.WriteLine("[LyAccount] login " + platform);
            success(new LoginInfo { openId = "10000001" });
        }
    }
}
