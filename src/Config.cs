/*
 * Holds compile-time identifiers for the app's external services: package name, attribution, ad
 * and push notification keys, leaderboard ids, share and social page links, a support address and
 * the prefix for in-app product ids. Nothing here is computed, and the class has no state or
 * methods, so other code reads these constants directly.
 */
using UnityEngine;

/// <summary>
/// Every member is const, so its value is copied into each assembly that uses it at compile time;
/// changing one means rebuilding all of those assemblies.
/// </summary>
public static class Config
{
    // App ID and package name
    public const string PACKAGE_NAME = "com.OBDARIX.Discoflip";

    // AppsFlyer
    public const string APPSFLYER_ANDROID_APP_ID = "com.OBDARIX.Discoflip";
    public const string APPSFLYER_ANDROID_DEV_KEY = "YOUR_APPSFLYER_DEV_KEY";
    public const string APPSFLYER_ANDROID_SENDER_ID = "YOUR_SENDER_ID";
    public const string APPSFLYER_IOS_APP_ID = "YOUR_IOS_APP_ID";
    public const string APPSFLYER_IOS_DEV_KEY = "YOUR_APPSFLYER_DEV_KEY";

    // Fyber
    public const string FYBER_ANDROID_APP_ID = "YOUR_FYBER_ANDROID_APP_ID";
    public const string FYBER_ANDROID_SECURITY_TOKEN = "YOUR_FYBER_ANDROID_SECURITY_TOKEN";
    public const string FYBER_IOS_APP_ID = "YOUR_FYBER_IOS_APP_ID";
    public const string FYBER_IOS_SECURITY_TOKEN = "YOUR_FYBER_IOS_SECURITY_TOKEN";

    // Google Play Games
    public const string GOOGLE_PLAY_LEADERBOARD_ID = "YOUR_LEADERBOARD_ID"; // DiscoFlip Master Leaderboard

    // Game Center (iOS Game Center)
    public const string GAME_CENTER_LEADERBOARD_ID = "GameCenterLeaderboardDF";

    // ONESIGNAL
    public const string ONESIGNAL_APPID = "YOUR_ONESIGNAL_APP_ID";
    public const string ONESIGNAL_TEMPLATE_ID_FREE_GIFT = "YOUR_ONESIGNAL_TEMPLATE_ID";

    // Beta Test
    public const string BETA_SUPPORT_EMAIL = "support@studio.example";

    // Native Share
    public const string NATIVE_SHARE_ANDROID_LINK = "https://play.google.com/store/apps/details?id=com.OBDARIX.Discoflip";
    public const string NATIVE_SHARE_IOS_LINK = "https://itunes.apple.com/us/app/disco-flip/id1047626533?ls=1&mt=8";

    // Facebook
    public const string FACEBOOK_PAGE_ID = "YOUR_FACEBOOK_PAGE_ID";
    public const string FACEBOOK_PAGE_URL = "https://www.facebook.com/ExampleStudio/";

    // Google IAP ID
    public const string GOOGLE_IAP_PRODUCT_ID_PREFIX = "obdarix.discoflip.";
}
