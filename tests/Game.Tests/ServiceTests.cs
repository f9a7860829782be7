/*
 * Checks three services that depend on device or stored state: the level of detail chosen from
 * memory and graphics tier, the Swrve module settings written to a JSON file and read back, and
 * the store-driven lock on a bot. The LOD test resets the engine and sets memory size and tier
 * before it reads LODManager.Instance.Level. The lock test also resets the store before it builds
 * the item.
 */
using System.IO;
using UnityEngine;
using UnityEngine.Rendering;
using Xunit;

// Device quality, analytics settings and the store's locks.
public class ServiceTests
{
    /// <summary>
    /// 1024 MB gives LOW_END even on Tier3. With 2048 MB the tier decides: Tier3 gives HIGH_END,
    /// Tier2 MID_END and Tier1 LOW_END.
    /// </summary>
    [Theory]
    [InlineData(1024, GraphicsTier.Tier3, LODManager.LOW_END)]
    [InlineData(2048, GraphicsTier.Tier3, LODManager.HIGH_END)]
    [InlineData(2048, GraphicsTier.Tier2, LODManager.MID_END)]
    [InlineData(2048, GraphicsTier.Tier1, LODManager.LOW_END)]
    public void LODManager_PicksLevelFromMemoryAndGraphicsTier(int memory, GraphicsTier tier, string expectedLevel)
    {
        EngineLoop.Reset();
        SystemInfo.systemMemorySize = memory;
        Graphics.activeTier = tier;

        Assert.Equal(expectedLevel, LODManager.Instance.Level);
    }

    [Fact]
    public void SwrveModuleConfig_WrittenToFileAndReadBack_GivesSameSettings()
    {
        SwrveModuleConfig config = new SwrveModuleConfig();
        // Starts from Entry.Empty so that fields left unset keep their defaults. Only the
        // GooglePlay entry is filled in, and iOS keeps its empty values, as the last assert
        // checks.
        SwrveModuleConfig.Entry entry = SwrveModuleConfig.Entry.Empty;
        entry.AppId = 4242;
        entry.AppKey = "key";
        entry.Enabled = true;
        entry.PushNotificationEnabled = true;
        entry.AutoDownloadCampaignsAndResources = true;
        entry.UseUnityId = false;
        entry.TalkEnabled = true;
        entry.EnabledCountryCodes = "CA,US";
        entry.ResourceVersion = "3";
        entry.BudgeAutoDownloadFrequency = 60.5f;
        entry.BudgeAutoDownloadResources = true;
        config.GooglePlay = entry;
        string path = Path.Combine(Path.GetTempPath(), "SwrveModuleConfigTest.json");

        config.ToFile(path);
        SwrveModuleConfig read = SwrveModuleConfig.FromFile(path);
        // The file is deleted right after reading and before any assert, so a failing assert
        // leaves nothing in the temp folder.
        File.Delete(path);

        // The getters return the GooglePlay values here. IsCountryEnabled matches the list CA,US
        // regardless of case, so us passes and FR does not.
        Assert.Equal(4242, read.GetAppId());
        Assert.Equal("key", read.GetAppKey());
        Assert.True(read.GetEnabled());
        Assert.True(read.GetPushNotificationsEnabled());
        Assert.True(read.GetAutoDownloadCampaignsAndResources());
        Assert.False(read.GetUseUnityId());
        Assert.True(read.GetTalkEnabled());
        Assert.True(read.IsCountryEnabled("us"));
        Assert.False(read.IsCountryEnabled("FR"));
        Assert.Equal("3", read.GetResourceVersion());
        Assert.Equal(60.5f, read.GetBudgeAutoDownloadFrequency());
        Assert.True(read.GetBudgeAutoDownloadResources());
        Assert.Equal(SwrveModuleConfig.Entry.Empty.AppKey, read.iOS.AppKey);
    }

    [Fact]
    public void SwrveModuleConfig_MissingFile_GivesEmptySettings()
    {
        // A missing file gives defaults rather than an exception: app id 0, UseUnityId on and a
        // download frequency of 120.
        SwrveModuleConfig read = SwrveModuleConfig.FromFile(Path.Combine(Path.GetTempPath(), "NoSuchSwrveConfig.json"));

        Assert.Equal(0, read.GetAppId());
        Assert.True(read.GetUseUnityId());
        Assert.Equal(120f, read.GetBudgeAutoDownloadFrequency());
    }

    [Fact]
    public void LockedBot_StaysLockedWhileStoreAnswersUnpaid()
    {
        EngineLoop.Reset();
        InAppStore.Reset();
        CustomLockableItem bot = new GameObject("OptimusPrime").AddComponent<CustomLockableItem>();
        // One frame lets the new item set its lock before the lock is read.
        EngineLoop.Frame(1f / 30f);
        Assert.True(bot.IsLocked);

        Assert.False(InAppStore.Instance.Purchase("OPTIMUS_PRIME_PACK"));
        InAppStore.Instance.RestorePurchases();
        // UpdateLock after the restore shows that neither the failed purchase nor the restore
        // unlocks the bot.
        bot.UpdateLock();
        Assert.True(bot.IsLocked);

        // Only the test marks the pack bought; the lock follows the store's purchase report.
        InAppStore.Instance.SetPurchased("OPTIMUS_PRIME_PACK");
        // The lock is read without another UpdateLock call.
        Assert.False(bot.IsLocked);
    }
}
