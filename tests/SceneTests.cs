using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using easy;
using TalroDor;
using TalroDor.Ads;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using Xunit;

// One class: the tests share the engine stand-in's static scene, so they run one at a time.
public class SceneTests
{
    const string Key = "12345678901234567890123456789012";
#if (UNITY_IPHONE || UNITY_IOS)
    const string Platform = "IOS";
#else
    const string Platform = "Android";
#endif
    readonly StringWriter log = new StringWriter();
    int hits;

    public SceneTests()
    {
        Player.objects.ForEach(UnityEngine.Object.Destroy);
        PlayerPrefs.DeleteAll();
        Console.SetOut(log);
    }

    int Count(string text) => log.ToString().Split(text).Length - 1;

    // A config server on 127.0.0.1 that answers every GET with this status and body.
    string Serve(int status, byte[] body)
    {
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        Task.Run(() =>
        {
            while (true)
                using (var client = listener.AcceptTcpClient())
                {
                    var stream = client.GetStream();
                    stream.Read(new byte[4096]);
                    Interlocked.Increment(ref hits);
                    stream.Write(Encoding.ASCII.GetBytes("HTTP/1.1 " + status + " Test\r\nContent-Length: " + body.Length + "\r\nConnection: close\r\n\r\n"));
                    stream.Write(body);
                }
        });
        return "http://127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port + "/encrypt.bytes";
    }

    static ADIDS Ids(string video) => new ADIDS { bannerID = "banner", interstitialIDs = new[] { "inst" }, rewardVideoIDs = new[] { video } };

    // TestManager (with AAAdmob and CryptoUtils) and AdsManager, as the start program builds them.
    static TestManager Scene(string url = "", string video = "video")
    {
        var manager = new GameObject("TestManager").AddComponent<TestManager>();
        manager.configURL = url;
        new GameObject("AdsManager").AddComponent<AdsManager>().adIds = Ids(video);
        return manager;
    }

    static UnityEngine.Events.UnityEvent Button<T>() where T : ButtonBase
    {
        var button = new GameObject(typeof(T).Name).AddComponent<T>();
        Player.Run(0.1f);
        return button.GetComponent<Button>().onClick;
    }

    [Fact]
    public void ConfigIsAppliedKeptAndStartsTheAds()
    {
        var section = "{\"admob_video\":\"{0}-video\",\"unity_video\":\"42\",\"useUnityInst\":1,\"instCheckTimer\":30}";
        var config = "{\"Android\":" + section.Replace("{0}", "Android") + ",\"IOS\":" + section.Replace("{0}", "IOS") + "}";
        var video = Platform + "-video";
        var manager = Scene(Serve(200, Crypto.encrypt(config, Key)));
        Player.Run(1);
        Assert.True(manager.loadConfigOK && manager.isCheckOver && !manager.isLoadingConfig && manager.useUnityInst);
        Assert.Equal(video, PlayerPrefs.GetString("admob_video", ""));
        Assert.Equal(30, PlayerPrefs.GetInt("instCheckTimer", 0));
        Assert.Equal(1, Count("AdMob RewardedAd " + video + " loaded"));
        Assert.Equal(1, Count("AdMob InterstitialAd inst loaded"));
        Assert.Equal(1, Count("Unity Ads initialized: 42"));

        // The next start applies the kept config; a 404 ends the tries at once and the ads start all the same.
        Player.objects.ForEach(UnityEngine.Object.Destroy);
        hits = 0;
        manager = Scene(Serve(404, new byte[0]));
        Player.Run(1);
        Assert.Equal(1, hits);
        Assert.True(manager.isCheckOver && !manager.loadConfigOK && manager.useUnityInst);
        Assert.Equal(30, manager.instCheckTimer);
        Assert.Equal(2, Count("AdMob RewardedAd " + video + " loaded"));
    }

    [Fact]
    public void ConfigThatIsNotJsonIsFetchedTwiceThenTheAdsStart()
    {
        var manager = Scene(Serve(200, Crypto.encrypt("not json", Key)));
        Player.Run(4.5f);
        Assert.Equal(1, hits);
        Player.Run(1);
        Assert.Equal(2, hits);
        Assert.True(manager.isLoadingConfig);
        Player.Run(5);
        Assert.Equal(2, hits);
        Assert.True(manager.isCheckOver && !manager.loadConfigOK);
        Assert.Equal(1, Count("AdMob RewardedAd video loaded"));
    }

    [Fact]
    public void FirebaseStartsWithTheUserId()
    {
        Scene().firebaseID = "user-7";
        Player.Run(0.1f);
        Assert.True(SpinWait.SpinUntil(() => log.ToString().Contains("Firebase user id: user-7"), 5000));
        Assert.Contains("Firebase collection enabled: True", log.ToString());
    }

    [Fact]
    public void InterstitialWaitsForTheIntervalAndStaysAwayWhenRemoved()
    {
        var manager = Scene();
        Player.Run(0.1f);
        manager.instCheckTimer = 1;
        AdManager.CheckAndShowInst();
        AdManager.CheckAndShowInst();
        Assert.Equal(1, Count("AdMob shows InterstitialAd inst"));

        Player.Run(1);
        PlayerPrefs.SetInt("isRemoveAd", 1);
        AdManager.CheckAndShowInst();
        PlayerPrefs.SetInt("isRemoveAd", 0);
        manager.useUnityInst = true;
        Advertisement.Initialize("game");
        AdManager.CheckAndShowInst();
        Assert.Equal(1, Count("AdMob shows InterstitialAd inst"));
        Assert.Equal(1, Count("Unity Ads shows"));
    }

    [Fact]
    public void RewardedVideoResultReachesTheCallback()
    {
        var manager = Scene();
        var results = new List<RewardedResultType>();
        AdManager.CheckAndShowVideo(results.Add);
        manager.useUnityVideo = true;
        Advertisement.Initialize("game");
        AdManager.CheckAndShowVideo(results.Add);
        Assert.Equal(new[] { RewardedResultType.Finished, RewardedResultType.Finished }, results);
        Assert.Equal(1, Count("AdMob shows RewardedAd video"));
        Assert.Equal(1, Count("Unity Ads shows rewardedVideo"));
    }

    [Fact]
    public void ShowVideoButtonShowsARewardedVideo()
    {
        Scene();
        Button<ButtonShowVideo>().Invoke();
        Assert.Equal(1, Count("AdMob shows RewardedAd video"));
    }

    [Fact]
    public void ShowRewardedVideoButtonPollsUntilReadyOrFiveChecks()
    {
        Scene(video: "");
        var click = Button<ButtonShowAdmobRewardedVideo>();
        click.Invoke();
        Player.Run(3);
        Assert.Equal(5, Count("fail... again"));
        Assert.Equal(1, Count("end check"));

        AdsManager.instance.adIds.rewardVideoIDs[0] = "video";
        click.Invoke();
        Assert.Equal(2, Count("NotReady"));
        Player.Run(1);
        Assert.Equal(1, Count("timer check load rewardedVideo ok"));
        click.Invoke();
        Assert.Equal(2, Count("AdMob shows RewardedAd video"));
        Assert.Equal(1, Count("===> Finished"));
    }

    [Fact]
    public void ReloadSceneKeepsTheManagersAndBuildsTheRestAnew()
    {
        Player.levels.Add(() => Scene());
        Application.LoadLevelAsync(Player.levels.Count - 1);
        var click = Button<ButtonReloadScene>();
        var kept = (TestManager.Instance, CryptoUtils.Instance, AAAdmob.instance);
        var ads = AdsManager.instance;
        click.Invoke();
        Player.Run(0.1f);
        Assert.Equal(kept, (TestManager.Instance, CryptoUtils.Instance, AAAdmob.instance));
        Assert.True(kept.Item1 && kept.Item2 && kept.Item3 && AdsManager.instance && !ads);
        Assert.Equal(2, Player.objects.Count);
    }

    [Fact]
    public void CryptoRoundTripsAndAWrongKeyFails()
    {
        new GameObject("CryptoSample").AddComponent<CryptoSample>();
        var crypto = new GameObject("CryptoUtils").AddComponent<CryptoUtils>();
        Player.Run(0.1f);
        Assert.Contains("Decrypted : EasyCrypto is very simple and easy.", log.ToString());
        crypto.EncryptContent("{\"Android\":{}}");
        Assert.Equal("{\"Android\":{}}", crypto.DecryptContent());
        crypto.encryptKey = "abcdefghijabcdefghijabcdefghij12";
        Assert.ThrowsAny<CryptographicException>(() => crypto.DecryptContent());
    }

    [Fact]
    public void PlatformObjFollowsThePlatformsFlag()
    {
        var on = new GameObject("on").AddComponent<PlatformObj>();
        var off = new GameObject("off").AddComponent<PlatformObj>();
#if (UNITY_IPHONE || UNITY_IOS)
        on.IOSOpen = off.AndroidOpen = true;
#else
        on.AndroidOpen = off.IOSOpen = true;
#endif
        Player.Run(0.1f);
        Assert.True(on.gameObject.activeSelf && !off.gameObject.activeSelf);
    }

    [Fact]
    public void CustomAdIdsOverrideAdsManagers()
    {
        Scene();
        AAAdmob.instance.customADIDS = Ids("custom-video");
        AAAdmob.instance.Init();
        Assert.Equal(1, Count("AdMob RewardedAd custom-video loaded"));
        Assert.Equal(0, Count("AdMob RewardedAd video loaded"));
    }
}
