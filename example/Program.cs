// The Unity player's part: builds the test scene from the project's classes, runs frames and clicks
// the button whose label is typed. With --encrypt FILE it writes StreamingAssets/encrypt.bytes.
using System;
using System.IO;
using System.Linq;
using TalroDor.Ads;
using UnityEngine;
using UnityEngine.UI;

// Only the exact two-argument form takes this path, and it returns before any level is added or
// any frame is run.
if (args.Length == 2 && args[0] == "--encrypt")
{
    var crypto = new GameObject("CryptoUtils").AddComponent<CryptoUtils>();
    crypto.EncryptContent(File.ReadAllText(args[1]));
    crypto.DecryptContent();
    return;
}

// The level is a lambda, so LoadLevelAsync can run it again to rebuild the same objects when the
// scene reloads.
Player.levels.Add(() =>
{
    // A single argument is taken as the config URL. With no arguments the URL is an empty string.
    new GameObject("TestManager").AddComponent<TestManager>().configURL = args.FirstOrDefault() ?? string.Empty;
    new GameObject("AdsManager").AddComponent<AdsManager>().adIds = new ADIDS
    {
        bannerID = "ca-app-pub-test/banner",
        interstitialIDs = new[] { "ca-app-pub-test/interstitial" },
        rewardVideoIDs = new[] { "ca-app-pub-test/rewarded" }
    };
    new GameObject("CryptoSample").AddComponent<CryptoSample>();
    new GameObject("PlatformObj").AddComponent<PlatformObj>().AndroidOpen = true;
    new GameObject("Reload Scene").AddComponent<ButtonReloadScene>();
    new GameObject("Show Video").AddComponent<ButtonShowVideo>();
    new GameObject("Show Rewarded Video").AddComponent<ButtonShowAdmobRewardedVideo>();
});
Application.LoadLevelAsync(0);
// At 0.05 seconds per frame this is about 240 frames, so start-up coroutines can run before any
// input is read.
Player.Run(12);

for (string line; (line = Console.ReadLine()) != null;)
{
    // The match is exact and case-sensitive, and the first object in scene order with that label
    // wins.
    var label = Player.objects.Select(g => g.GetComponent<Text>()).FirstOrDefault(t => t != null && t.text == line);
    if (label == null)
    {
        Console.WriteLine("No button is labelled \"" + line + "\"");
        continue;
    }
    // Buttons built on ButtonBase carry both Text and Button through RequireComponent. The four
    // seconds of frames afterwards let the click's coroutines and callbacks run.
    label.GetComponent<Button>().onClick.Invoke();
    Player.Run(4);
}
