/*
 * Builds analytics events as JSON and posts them with GameManager.SendPostData to one fixed
 * endpoint. Most events go through PrepareString, which combines a fixed game id and device fields
 * read from SystemInfo on every call with the caller's category, name and options.
 * SendNagAnalytics assembles its own payload with a different game id and extra fields. Two
 * parallel tables turn scene names into analytics labels for level events. All members are static,
 * and the only state kept is the purchase flag.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Security.Cryptography;
using System;

public class GameAnalytics
{
    private const string GAME_ID = "DAY_OF_MADNESS";
    private const string NAG_PROJECT_ID = "DayOfMadness";
    private const string URL = "http://stats.example:54565";

    /// <summary>
    /// Becomes 1 on the first IAPPurchase call and stays at 1.
    /// </summary>
    private static int userHasBoughtSomething = 0;

    /// <summary>
    /// Every platform other than Android reports iOS.
    /// </summary>
    private static string PlatformID
    {
        get
        {
            return Application.platform == RuntimePlatform.Android ? "Android" : "iOS";
        }
    }

    private static string UniqueID
    {
        get
        {
            return SystemInfo.deviceUniqueIdentifier;
        }
    }

    /// <summary>
    /// Spaces become underscores, so a device named "My Phone" is sent as My_Phone.
    /// </summary>
    private static string DeviceID
    {
        get
        {
            return SystemInfo.deviceName.Replace(" ", "_");
        }
    }
    

    private static string OSVersion
    {
        get
        {
            return SystemInfo.operatingSystem;
        }
    }

    private static Dictionary<string, int> gf;
    private static Dictionary<string, int> gg;

    /// <summary>
    /// The keys are fixed and distinct, so Hashtable.Add never meets a duplicate; a Hashtable keeps
    /// no key order, so the JSON fields come out in no fixed order. Platform and device fields are
    /// read fresh on each call.
    /// </summary>
    private static string PrepareString(string eventCategory, string eventName, string eventOption7, string eventOption8, string eventValue1, string eventValue2)
    {
        Hashtable hashTable = new Hashtable();
        hashTable.Add("Game_ID", GAME_ID);
        hashTable.Add("Platform_ID", PlatformID);
        hashTable.Add("Event_option_1", UniqueID);
        hashTable.Add("Event_option_2", DeviceID);
        hashTable.Add("Event_option_7", eventOption7);
        hashTable.Add("Event_option_8", eventOption8);
        hashTable.Add("Event_category", eventCategory);
        hashTable.Add("Event_name", eventName);
        hashTable.Add("Event_value_1", eventValue1);
        hashTable.Add("Event_value_2", eventValue2);
        return Procurios.Public.JSON.JsonEncode(hashTable);
    }

    /// <summary>
    /// Posts the payload as a single "data=&lt;json&gt;" string and passes false as SendPostData's
    /// third argument.
    /// </summary>
    private static void SendEvent(string eventCategory, string eventName, string eventOption7, string eventOption8, string eventValue1, string eventValue2)
    {
        GameManager.SendPostData(URL, "data=" + PrepareString(eventCategory, eventName, eventOption7, eventOption8, eventValue1, eventValue2), false);
    }

    /// <summary>
    /// Only Open has a name; every other event type yields an empty string.
    /// </summary>
    private static string GetEventName(NagAnalyticsEvent eventType)
    {
        switch(eventType)
        {
            case NagAnalyticsEvent.Open:
                return "notification_open_app";
        }

        return String.Empty;
    }

    /// <summary>
    /// Unlike SendEvent, this passes the JSON as a key and value pair array rather than a prefixed
    /// string, and it adds OS version, language, campaign and the time as text. Example: Open with
    /// campaign c1 and time 30 gives option 6 Notification, option 7 notification_open_app and
    /// value "30"; any other type gives NagScreen and an empty option 7.
    /// </summary>
    public static void SendNagAnalytics(NagAnalyticsEvent eventType, string campaignID, int time)
    {
        string eventNameString = GetEventName(eventType);
        string eventOption6String = eventType == NagAnalyticsEvent.Open ? "Notification" : "NagScreen";

        Hashtable hashTable = new Hashtable();
        hashTable.Add("Game_ID", "MOBILE_MARKETING");
        hashTable.Add("Platform_ID", PlatformID);
        hashTable.Add("Event_option_1", UniqueID);
        hashTable.Add("Event_option_2", DeviceID);
        hashTable.Add("Event_option_3", OSVersion);
        hashTable.Add("Event_option_4", Helpers.CurrentLanguageID);
        hashTable.Add("Event_option_5", campaignID);
        hashTable.Add("Event_option_6", eventOption6String);
        hashTable.Add("Event_option_7", eventNameString);
        hashTable.Add("subtype1", NAG_PROJECT_ID);
        hashTable.Add("value", time.ToString());

        GameManager.SendPostData(URL, new [] { "data", Procurios.Public.JSON.JsonEncode(hashTable) });
    }


    // First start after install


    public static void FirstStart()
    {
        // Uses an empty category, marks the screen as menu and passes true as SendPostData's third
        // argument, where SendEvent passes false.
        GameManager.SendPostData(URL, "data=" + PrepareString(String.Empty, "first_start_after_install", "menu", String.Empty, String.Empty, String.Empty), true);
    }
    
    
    // HeartBeat


    public static void HeartBeat()
    {
        // Option 7 is gameplay while GameManager.Gameplay exists and menu otherwise.
        SendEvent("everywhere", "heart_beat", GameManager.Gameplay != null ? "gameplay" : "menu", String.Empty, String.Empty, String.Empty);
    }


    // First version events
                               
    
    private static string GetLevelNameForAnalytics(string levelName)
    {
        // Matching is exact and case-sensitive, and unknown names give an empty string. LC_00_c
        // and LC_00_Tutorial both map to main1, LC_01 to main2 and LC_01_Labirynt to main3, so
        // from LC_02 on the main number is two above the LC number (LC_14 is main16); Mi and CH
        // numbers match their suffix.
        switch(levelName)
        {
            case "LC_00_c":
                return "main1";
            case "LC_00_Tutorial":
                return "main1";
            case "LC_01":
                return "main2";
            case "LC_01_Labirynt":
                return "main3";
            case "LC_02":
                return "main4";
            case "LC_03":
                return "main5";
            case "LC_04":
                return "main6";
            case "LC_05":
                return "main7";
            case "LC_06":
                return "main8";
            case "LC_07":
                return "main9";
            case "LC_08":
                return "main10";
            case "LC_09":
                return "main11";
            case "LC_10":
                return "main12";
            case "LC_11":
                return "main13";
            case "LC_12":
                return "main14";
            case "LC_13":
                return "main15";
            case "LC_14":
                return "main16";
            case "Mi_01":
                return "minions1";
            case "Mi_02":
                return "minions2";
            case "Mi_03":
                return "minions3";
            case "Mi_04":
                return "minions4";
            case "Mi_05":
                return "minions5";
            case "Mi_06":
                return "minions6";
            case "Mi_07":
                return "minions7";
            case "Mi_08":
                return "minions8";
            case "Mi_09":
                return "minions9";
			case "CH_01":
                return "challenge1";
            case "CH_02":
                return "challenge2";
            case "CH_03":
                return "challenge3";
            case "CH_04":
                return "challenge4";
            case "CH_05":
                return "challenge5";
            case "CH_06":
                return "challenge6";
            case "test":
                return "test";
            default:
                return String.Empty;
        }
    }

    private static string GetLevelEventName(string levelName)
    {
        switch(levelName)
        {
            case "LC_00_c":
                return "mainCampaignL1";
            case "LC_00_Tutorial":
                return "mainCampaignL1";
            case "LC_01":
                return "mainCampaignL2";
            case "LC_01_Labirynt":
                return "mainCampaignL3";
            case "LC_02":
                return "mainCampaignL4";
            case "LC_03":
                return "mainCampaignL5";
            case "LC_04":
                return "mainCampaignL6";
            case "LC_05":
                return "mainCampaignL7";
            case "LC_06":
                return "mainCampaignL8";
            case "LC_07":
                return "mainCampaignL9";
            case "LC_08":
                return "mainCampaignL10";
            case "LC_09":
                return "mainCampaignL11";
            case "LC_10":
                return "mainCampaignL12";
            case "LC_11":
                return "mainCampaignL13";
            case "LC_12":
                return "mainCampaignL14";
            case "LC_13":
                return "mainCampaignL15";
            case "LC_14":
                return "mainCampaignL16";
            case "Mi_01":
                return "minionsCampaignL1";
            case "Mi_02":
                return "minionsCampaignL2";
            case "Mi_03":
                return "minionsCampaignL3";
            case "Mi_04":
                return "minionsCampaignL4";
            case "Mi_05":
                return "minionsCampaignL5";
            case "Mi_06":
                return "minionsCampaignL6";
            case "Mi_07":
                return "minionsCampaignL7";
            case "Mi_08":
                return "minionsCampaignL8";
            case "Mi_09":
                return "minionsCampaignL9";
			case "CH_01":
                return "challengeL1";
            case "CH_02":
                return "challengeL2";
            case "CH_03":
                return "challengeL3";
            case "CH_04":
                return "challengeL4";
            case "CH_05":
                return "challengeL5";
            case "CH_06":
                return "challengeL6";
            case "test":
                return "test";
            default:
                return String.Empty;
        }
    }


    /// <summary>
    /// Only the first call changes the flag.
    /// </summary>
    public static void IAPPurchase(string iapName)
    {
        if(userHasBoughtSomething == 0)
            userHasBoughtSomething = 1;
    }


    public static void ShopPurchase(string itemName)
    {
    }


    /// <summary>
    /// A levelName outside the GetLevelEventName table gives an empty string and skips the block.
    /// </summary>
    public static void LevelFinished(string levelName, int collectables, ItemID favouriteWeapon, int healthPotionsUsed)
    {
        string secondVersionLevelName = GetLevelEventName(levelName);

        if(secondVersionLevelName != String.Empty)
        {
        }
    }


    /// <summary>
    /// levelName is replaced by its short label from GetLevelNameForAnalytics; an unknown scene
    /// gives an empty string and skips the block.
    /// </summary>
    public static void Death(string levelName)
    {
        levelName = GetLevelNameForAnalytics(levelName);
        if(levelName != String.Empty)
        {
        }
    }
}
