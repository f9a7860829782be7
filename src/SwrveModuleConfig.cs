using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class SwrveModuleConfig
{
    public Entry Amazon
    {
        get
        {
            if (m_Entries.ContainsKey(Platforms.AMAZON))
            {
                return m_Entries[Platforms.AMAZON];
            }
            return Entry.Empty;
        }
        set { m_Entries[Platforms.AMAZON] = value; }
    }

    public Entry iOS
    {
        get
        {
            if (m_Entries.ContainsKey(Platforms.IOS))
            {
                return m_Entries[Platforms.IOS];
            }
            return Entry.Empty;
        }
        set { m_Entries[Platforms.IOS] = value; }
    }

    public Entry GooglePlay
    {
        get
        {
            if (m_Entries.ContainsKey(Platforms.GOOGLE_PLAY))
            {
                return m_Entries[Platforms.GOOGLE_PLAY];
            }
            return Entry.Empty;
        }
        set { m_Entries[Platforms.GOOGLE_PLAY] = value; }
    }

    public Entry Samsung
    {
        get
        {
            if (m_Entries.ContainsKey(Platforms.SAMSUNG))
            {
                return m_Entries[Platforms.SAMSUNG];
            }
            return Entry.Empty;
        }
        set { m_Entries[Platforms.SAMSUNG] = value; }
    }

    public static SwrveModuleConfig FromFile(string filePath)
    {
        if (File.Exists(filePath))
        {
            var jsonText = File.ReadAllText(filePath);

            return FromText(jsonText);
        }
        else
        {
            Debug.LogWarning(string.Format("Swrve File not found '{0}'", filePath));
        }

        return new SwrveModuleConfig();
    }

    public static SwrveModuleConfig FromText(string text)
    {
        var config = new SwrveModuleConfig();
        try
        {
            var configs = MiniJSON.jsonDecode(text) as Hashtable;
            foreach (DictionaryEntry entry in configs)
            {
                var key = entry.Key as string;
                var table = entry.Value as Hashtable;
                if ((key != null) && (table != null))
                {
                    config.m_Entries.Add(key, Entry.FromHashtable(table));
                }
            }
        }
        catch (System.Exception ex)
        {
            Debug.LogWarning(string.Format("SwrveSDK Error={0}", ex.ToString()));
        }
        return config;
    }

    public void ToFile(string filePath)
    {
        var configHash = new Hashtable();
        foreach (KeyValuePair<string, Entry> entry in m_Entries)
        {
            configHash[entry.Key] = entry.Value.ToHashtable();
        }

        var jsonText = MiniJSON.jsonEncode(configHash, true, false);

        File.WriteAllText(filePath, jsonText);
    }

    private static class Keys
    {
        public const string APP_ID = "AppId";
        public const string APP_KEY = "AppKey";
        public const string PUSH_NOTIFICATION_ENABLED = "PushNotificationEnabled";
        public const string AUTO_DOWNLOAD_CAMPAIGNS_AND_RESOURCES = "AutoDownloadCampaignsAndResources";
        public const string USE_UNITY_ID = "UseUnityId";
        public const string TALK_ENABLED = "TalkEnabled";
        public const string CONVERSATIONS_ENABLED = "ConversationsEnabled";
        public const string ENABLED = "Enabled";
        public const string ENABLED_COUNTRY_CODES = "EnabledCountryCodes";
        public const string RESOURCE_VERSION = "ResourceVersion";
        public const string BUDGE_AUTO_DOWNLOAD_RESOURCES = "BudgeAutoDownloadResources";
        public const string BUDGE_AUTO_DOWNLOAD_FREQUENCY = "BudgeAutoDownloadFrequency";
    }

    private static class Platforms
    {
        public const string AMAZON = "Amazon";
        public const string GOOGLE_PLAY = "GooglePlay";
        public const string IOS = "iOS";
        public const string SAMSUNG = "Samsung";
    }

    private Dictionary<string, Entry> m_Entries = new Dictionary<string, Entry>();

    public struct Entry
    {
        public static readonly Entry Empty = new Entry
                                                 {
                                                     AppId = 0,
                                                     AppKey = string.Empty,
                                                     PushNotificationEnabled = false,
                                                     AutoDownloadCampaignsAndResources = false,
                                                     UseUnityId = true,
                                                     TalkEnabled = false,
                                                     ConversationsEnabled = false,
                                                     Enabled = false,
                                                     ResourceVersion = string.Empty,
                                                     BudgeAutoDownloadFrequency = 120.0f
                                                 };

        public int AppId; 
        public string AppKey; 
        public bool PushNotificationEnabled;
        public bool AutoDownloadCampaignsAndResources;
        public float BudgeAutoDownloadFrequency;
        public bool BudgeAutoDownloadResources;
        public bool UseUnityId;
        public bool TalkEnabled;
        public bool ConversationsEnabled;
        public bool Enabled;
        public string EnabledCountryCodes;
        public string ResourceVersion;

        public Hashtable ToHashtable()
        {
            return new Hashtable
                             {
                                 { Keys.APP_ID, AppId },
                                 { Keys.APP_KEY, AppKey },
                                 { Keys.PUSH_NOTIFICATION_ENABLED, PushNotificationEnabled },
                                 { Keys.AUTO_DOWNLOAD_CAMPAIGNS_AND_RESOURCES, AutoDownloadCampaignsAndResources },
                                 { Keys.USE_UNITY_ID, UseUnityId },
                                 { Keys.TALK_ENABLED, TalkEnabled },
                                 { Keys.CONVERSATIONS_ENABLED, ConversationsEnabled },
                                 { Keys.ENABLED, Enabled },
                                 { Keys.ENABLED_COUNTRY_CODES, EnabledCountryCodes },
                                 { Keys.RESOURCE_VERSION, ResourceVersion },
                                 { Keys.BUDGE_AUTO_DOWNLOAD_FREQUENCY, BudgeAutoDownloadFrequency },
                                 { Keys.BUDGE_AUTO_DOWNLOAD_RESOURCES, BudgeAutoDownloadResources }
                             };
        }

        public static Entry FromHashtable(Hashtable table)
        {
            var entry = Empty;
            if (table.ContainsKey(Keys.APP_ID))
            {
                entry.AppId = System.Convert.ToInt32(table[Keys.APP_ID]);
            }
            if (table.ContainsKey(Keys.APP_KEY))
            {
                entry.AppKey = table[Keys.APP_KEY] as string;
            }
            if (table.ContainsKey(Keys.PUSH_NOTIFICATION_ENABLED))
            {
                entry.PushNotificationEnabled = (bool)table[Keys.PUSH_NOTIFICATION_ENABLED];
            }
            if (table.ContainsKey(Keys.AUTO_DOWNLOAD_CAMPAIGNS_AND_RESOURCES))
            {
                entry.AutoDownloadCampaignsAndResources = (bool)table[Keys.AUTO_DOWNLOAD_CAMPAIGNS_AND_RESOURCES];
            }
            if (table.ContainsKey(Keys.USE_UNITY_ID))
            {
                entry.UseUnityId = (bool)table[Keys.USE_UNITY_ID];
            }
            if (table.ContainsKey(Keys.TALK_ENABLED))
            {
                entry.TalkEnabled = (bool)table[Keys.TALK_ENABLED];
            }
            if (table.ContainsKey(Keys.CONVERSATIONS_ENABLED))
            {
                entry.ConversationsEnabled = (bool)table[Keys.CONVERSATIONS_ENABLED];
            }
            if (table.ContainsKey(Keys.ENABLED))
            {
                entry.Enabled = (bool)table[Keys.ENABLED];
            }
            if (table.ContainsKey(Keys.ENABLED_COUNTRY_CODES))
            {
                entry.EnabledCountryCodes = table[Keys.ENABLED_COUNTRY_CODES] as string;
            }
            if (table.ContainsKey(Keys.RESOURCE_VERSION))
            {
                entry.ResourceVersion = table[Keys.RESOURCE_VERSION] as string;
            }
            if (table.ContainsKey(Keys.BUDGE_AUTO_DOWNLOAD_FREQUENCY))
            {
                entry.BudgeAutoDownloadFrequency = System.Convert.ToSingle(table[Keys.BUDGE_AUTO_DOWNLOAD_FREQUENCY]);
            }
            if (table.ContainsKey(Keys.BUDGE_AUTO_DOWNLOAD_RESOURCES))
            {
                entry.BudgeAutoDownloadResources = (bool)table[Keys.BUDGE_AUTO_DOWNLOAD_RESOURCES];
            }
            
            return entry;
        }

        public override string ToString()
        {
            return string.Format("[Entry {0} {1} {2}]", AppId, AppKey, Enabled);
        }
    }
}

public static class SwrveModuleConfigExtensions
{
    private static SwrveModuleConfig.Entry GetEntry(this SwrveModuleConfig config)
    {
#if UNITY_ANDROID
        return config.GooglePlay;
#elif UNITY_IOS
        return config.iOS;
#elif UNITY_AMAZON
        return config.Amazon;
#elif SWRVE_SAMSUNG_APPS
        return config.Samsung;
#else
        return config.GooglePlay;
#endif
    }

    public static int GetAppId(this SwrveModuleConfig config)
    {
        return config.GetEntry().AppId;
    }

    public static string GetAppKey(this SwrveModuleConfig config)
    {
        return config.GetEntry().AppKey;
    }

    public static string GetResourceVersion(this SwrveModuleConfig config)
    {
        return config.GetEntry().ResourceVersion;
    }

    public static bool GetEnabled(this SwrveModuleConfig config)
    {
        return config.GetEntry().Enabled;
    }

    public static bool GetPushNotificationsEnabled(this SwrveModuleConfig config)
    {
        return config.GetEntry().PushNotificationEnabled;
    }

    public static bool GetAutoDownloadCampaignsAndResources(this SwrveModuleConfig config)
    {
        return config.GetEntry().AutoDownloadCampaignsAndResources;
    }

    public static bool GetUseUnityId(this SwrveModuleConfig config)
    {
        return config.GetEntry().UseUnityId;
    }

    public static bool GetTalkEnabled(this SwrveModuleConfig config)
    {
        return config.GetEntry().TalkEnabled;
    }

    public static bool GetConverstaionEnabled(this SwrveModuleConfig config)
    {
        return config.GetEntry().ConversationsEnabled;
    }

    public static string GetEnabledCountryCodes(this SwrveModuleConfig config)
    {
        return config.GetEntry().EnabledCountryCodes;
    }

    public static bool IsCountryEnabled(this SwrveModuleConfig config, string twoLetterCountryCode)
    {
        var countryCode = config.GetEnabledCountryCodes();
        if (string.IsNullOrEmpty(countryCode))
        {
            return false;
        }
        return (countryCode.IndexOf(twoLetterCountryCode, System.StringComparison.OrdinalIgnoreCase) >= 0)
            || (countryCode.IndexOf("All", System.StringComparison.OrdinalIgnoreCase) >= 0);
    }

    public static float GetBudgeAutoDownloadFrequency(this SwrveModuleConfig config)
    {
        return config.GetEntry().BudgeAutoDownloadFrequency;
    }

    public static bool GetBudgeAutoDownloadResources(this SwrveModuleConfig config)
    {
        return config.GetEntry().BudgeAutoDownloadResources;
    }
}
