/*
 * Declares the callback delegates, data interfaces, enums and structs used with the welvabex SDK
 * layer. The internal structs marshal their strings as fixed-length inline buffers, which gives
 * them a flat native layout.
 */
using System.Runtime.InteropServices;

namespace welvabex
{
    public delegate void AdReadyChangedCallback(bool isReady);

    internal delegate void COnLoginFinishListener(int result, string reason, int timestamp, string token, string openId);

    internal delegate void CShareResponseCallback(int result, string reason);

    public interface IPromoteAppData
    {
        string getTitle();
        string getDesc();
        string getPosition();
        string getIconUrl();
        string getIconPath();
        bool open();
    }

    public enum LogPriority
    {
        Log,
        Debug,
        Info,
        Warn,
        Assert,
        Error,
        Exception
    }

    public interface NativeAdData
    {
        string getTitle();
        string getDesc();
        string getIconUrl();
        string getImgUrl();
        string getLogoUrl();
        void onExposured();
        void onClicked();
        void destroy();
    }

    public delegate void OnAdClosedCallback(bool isReward);

    public delegate void OnAwakenListener();

    public delegate void OnBecameBackgroundListener();

    public delegate void OnBecameForegroundListener();

    public delegate void OnCheckAuditingCallback(int result);

    public delegate void OnGetAntiAddictionInfoCallback(int resultCode, string realName, int age);

    public delegate void OnJumpReturnCallback();

    public delegate void OnLoginFailListener(string reason);

    public delegate void OnLoginSuccessListener(LoginInfo loginInfo);

    public delegate void OnPauseMusicFunc();

    public delegate void OnResumeMusicFunc();

    public delegate void OnSplashScreenFinishListener();

    public delegate void OpenAdResultCallback(bool isSuccess);

    public delegate void OpenExitGameCallback(bool isConfirmExit);

    /// <summary>
    /// Each string is marshaled as an inline buffer of SizeConst characters with the terminator
    /// included, so longer text is cut to fit. Ids, names and the score get 64 characters, and the
    /// avatar URL gets 256.
    /// </summary>
    internal struct RankItem_c
    {
        public int rankId;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
        public string userId;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
        public string userName;
        public int sex;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
        public string headImgUrl;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
        public string score;
    }

    public enum SharePlatform
    {
        /// <summary>
        /// Explicit values start at 1, so 0 names no platform.
        /// </summary>
        WeChat = 1,
        WeChat_Circle = 2,
        WeChat_Favorite = 3,
        QQ = 4,
        QZONE = 5
    }

    /// <summary>
    /// Pairs a ShareResult with a reason text, and ShareResponseCallback receives it.
    /// </summary>
    public struct ShareResponse
    {
        public ShareResult shareResult;
        public string reason;
    }

    public delegate void ShareResponseCallback(ShareResponse shareResponse);

    /// <summary>
    /// Success is the first member and so equals 0, which means a default ShareResponse reads as
    /// Success.
    /// </summary>
    public enum ShareResult
    {
        Success,
        Fail,
        Cancel
    }

    /// <summary>
    /// Uses the same fixed-buffer layout as RankItem_c, with the weekly and overall scores kept as
    /// separate strings.
    /// </summary>
    internal struct UserInfo_c
    {
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
        public string userId;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
        public string userName;
        public int sex;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
        public string headImgUrl;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
        public string score_week;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
        public string score_all;
    }
}
