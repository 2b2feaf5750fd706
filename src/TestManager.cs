using TalroDor.Ads;
using Firebase;
using Firebase.Analytics;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.Networking;
using System.Text;
using SimpleJSON;

[RequireComponent(typeof(AAAdmob), typeof(CryptoUtils))]
public class TestManager : MonoBehaviour
{
    public static TestManager Instance = null;

    public bool loadConfigOK
    {
        get { return checkADS; }
    }

    public bool isLoadingConfig
    {
        get { return checking; }
    }

    public bool isCheckOver
    {
        get { return checkOver; }
    }

    public bool useUnityInst = false;
    public bool useUnityVideo = false;
    public bool showRateGame = false;
    public string configURL = string.Empty;
    public int instCheckTimer = 60;
    public string idUnityIOS = string.Empty;
    public string idUnityAndroid = string.Empty;
    public string unetServerUrlIOS = string.Empty;
    public string unetServerUrlAndroid = string.Empty;
    public string firebaseID = string.Empty;
    public string dataEyeID = string.Empty;
    public string oneSignalID = string.Empty;
    public float oneSignalDelay = 3.0f;

    bool isFirst = true;
    bool checkADS = false;
    bool checking = false;
    bool checkOver = false;
    int checkCount = 0;
    
    void Awake()
    {
        if (Instance != null)
        {
            Destroy(gameObject);
            return;
        }
        Instance = this;
        DontDestroyOnLoad(gameObject);
    }

    Action _currentAction;
    Dictionary<float, Action> _waitTimer = new Dictionary<float, Action>();
    float _currentTimer = -1;
    float _startTimer = -1;

    void Start()
    {
        initDataEye();
        initFirebase();

        //延迟初始化上层库
        _waitTimer.Add(oneSignalDelay, initOneSignal);

        LoadAdConfigFromWeb();
    }

    void initUnityAds()
    {
        if (idUnityAndroid != string.Empty)
            Advertisement.Initialize(idUnityAndroid);
    }

    void initDataEye()
    {
        if (dataEyeID == string.Empty)
            return;
        string version = string.Empty;
#if (UNITY_IPHONE || UNITY_IOS)
        version = "iOS";
#else
        version = "Android";
#endif
    }

    Firebase.DependencyStatus dependencyStatus = Firebase.DependencyStatus.UnavailableOther;
    void initFirebase()
    {
        FirebaseApp.CheckAndFixDependenciesAsync().ContinueWith(task => {
            dependencyStatus = task.Result;
            if (dependencyStatus == Firebase.DependencyStatus.Available)
            {
                InitializeFirebase();
            }
            else
            {
                Debug.LogError(
                  "Could not resolve all Firebase dependencies: " + dependencyStatus);
                // Firebase Unity SDK is not safe to use here.
            }
        });
    }

    void InitializeFirebase()
    {
        Debug.Log("Enabling data collection.");
        FirebaseAnalytics.SetAnalyticsCollectionEnabled(true);

        Debug.Log("Set user properties.");
        // Set the user's sign up method.
        FirebaseAnalytics.SetUserProperty(
          FirebaseAnalytics.UserPropertySignUpMethod,
          "Google");
        FirebaseAnalytics.SetUserId(firebaseID);
    }

    void initOneSignal()
    {
        if (oneSignalID == string.Empty)
            return;

    }

    void LoadAdConfigFromWeb()
    {
        if (configURL == string.Empty)
            checkCount = 3;
        var admobBannerID = PlayerPrefs.GetString("admob_banner", string.Empty);
        var admobInstID = PlayerPrefs.GetString("admob_inst", string.Empty);
        var admobVideoID = PlayerPrefs.GetString("admob_video", string.Empty);
        var unityVideoID = PlayerPrefs.GetString("unity_video", string.Empty);
        var unetUrl = PlayerPrefs.GetString("unet_url", string.Empty);

        var useUnityVideoInt = PlayerPrefs.GetInt("useUnityVideo", 0);
        var useUnityInstInt = PlayerPrefs.GetInt("useUnityInst", 0);
        var instTimer = PlayerPrefs.GetInt("instCheckTimer", 60);
        var showRateInt = PlayerPrefs.GetInt("showRateGame", 0);
        
        if (admobBannerID != string.Empty)
            AAAdmob.instance.customBanner = admobBannerID;
        if (admobInstID != string.Empty)
            AAAdmob.instance.customIntersitial = new string[] { admobInstID };
        if (admobVideoID != string.Empty)
            AAAdmob.instance.customRewardVideo = new string[] { admobVideoID };

        useUnityVideo = useUnityVideoInt == 0 ? false : true;
        useUnityInst = useUnityInstInt == 0 ? false : true;
        showRateGame = showRateInt == 0 ? false : true;
        instCheckTimer = instTimer;

        if (unityVideoID != string.Empty && idUnityAndroid != unityVideoID)
            idUnityAndroid = unityVideoID;
        if (unetUrl != string.Empty && unetServerUrlAndroid != unetUrl)
            unetServerUrlAndroid = unetUrl;

        if (admobBannerID != string.Empty || admobInstID != string.Empty || admobVideoID != string.Empty)
            AAAdmob.instance.useCustom = true;

        checkInternetForAds();
    }       
            
    private void checkInternetForAds() {
        checking = true;
        checkCount++;

        if (!checkADS) {
            if (checkCount < 3) {
                StartCoroutine(OnGet());
            } else {
                initUnityAds();

				AAAdmob.instance.Init ();

                checking = false;
                checkOver = true;
            }
        }

    }

    private IEnumerator OnGet() {
        WWW www = new WWW(configURL);
        yield return www;
        if (www.error != null) {
            Debug.Log("php请求错误: 代码为" + www.error);
            // 404 物理不存在
            if (www.error.IndexOf("404") != -1)
            {
                checkCount = 3;
                checkInternetForAds();
            } else
            {
                yield return new WaitForSeconds(5);
                checkInternetForAds();
            }

        } else {
            // 获取服务器返回的字符串    
            byte[] readBytes = www.bytes;
            string data = CryptoUtils.Instance.DecryptContent(readBytes);
            
            Debug.Log("php请求成功：" + data);

            JSONNode baseNode = JSON.Parse(data);
            if (baseNode != null && !baseNode.IsNull)
            {
                JSONNode rootNode = null;
                // Android
                rootNode = baseNode["Android"];
                
                if (rootNode != null && !rootNode.IsNull)
                {
#if (UNITY_IPHONE || UNITY_IOS)
                    rootNode = baseNode["IOS"];
#endif
                    //处理更新广告信息
                    var admobBannerID = PlayerPrefs.GetString("admob_banner", string.Empty);
                    var admobInstID = PlayerPrefs.GetString("admob_inst", string.Empty);
                    var admobVideoID = PlayerPrefs.GetString("admob_video", string.Empty);
                    var unityVideoID = PlayerPrefs.GetString("unity_video", string.Empty);
                    var unetUrl = PlayerPrefs.GetString("unet_url", string.Empty);

                    var useUnityVideoInt = PlayerPrefs.GetInt("useUnityVideo", 0);                   
                    var showRateInt = PlayerPrefs.GetInt("showRateGame", 0);
                    var useUnityInstInt = PlayerPrefs.GetInt("useUnityInst", 0);
                    var instTimer = PlayerPrefs.GetInt("instCheckTimer", 60);

                    if (rootNode["useUnityVideo"] != null && useUnityVideoInt != rootNode["useUnityVideo"].AsInt)
                    {
                        useUnityVideoInt = rootNode["useUnityVideo"].AsInt;
                        useUnityVideo = useUnityVideoInt == 0 ? false : true;
                        PlayerPrefs.SetInt("useUnityVideo", (useUnityVideo ? 1 : 0));
                    }
                    if (rootNode["useUnityInst"] != null && useUnityInstInt != rootNode["useUnityInst"].AsInt)
                    {
                        useUnityInstInt = rootNode["useUnityInst"].AsInt;
                        useUnityInst = useUnityInstInt == 0 ? false : true;
                        PlayerPrefs.SetInt("useUnityInst", (useUnityInst ? 1 : 0));
                    }
                    if (rootNode["showRateGame"] != null  && showRateInt != rootNode["showRateGame"].AsInt)
                    {
                        showRateInt = rootNode["showRateGame"].AsInt;
                        showRateGame = showRateInt == 0 ? false : true;
                        PlayerPrefs.SetInt("showRateGame", (showRateGame ? 1 : 0));
                    }
                    if (rootNode["instCheckTimer"] != null && instTimer != rootNode["instCheckTimer"].AsInt)
                    {
                        instTimer = rootNode["instCheckTimer"].AsInt;
                        instCheckTimer = instTimer;
                        PlayerPrefs.SetInt("instCheckTimer", instTimer);
                    }

                    var admob_banner = (string)rootNode["admob_banner"];
                    var admob_inst = (string)rootNode["admob_inst"];
                    var admob_video = (string)rootNode["admob_video"];
                    var unity_video = (string)rootNode["unity_video"];
                    var unet_url = (string)rootNode["unet_url"];

                    if (admobBannerID != admob_banner || admobInstID != admob_inst
                        || admobVideoID != admob_video || unityVideoID != unity_video
                        || unetUrl != unet_url)
                    {
                        admobBannerID = admob_banner == null ? string.Empty : admob_banner;
                        admobInstID = admob_inst == null ? string.Empty : admob_inst;
                        admobVideoID = admob_video == null ? string.Empty : admob_video;
                        unityVideoID = unity_video == null ? string.Empty : unity_video;
                        unetUrl = unet_url == null ? string.Empty : unet_url;

                        if (admobBannerID != string.Empty)
                            AAAdmob.instance.customBanner = admobBannerID;
                        if (admobInstID != string.Empty)
                            AAAdmob.instance.customIntersitial = new string[] { admobInstID };
                        if (admobVideoID != string.Empty)
                            AAAdmob.instance.customRewardVideo = new string[] { admobVideoID };


                        if (unityVideoID != string.Empty)
                            idUnityAndroid = unityVideoID;
                        if (unetUrl != string.Empty)
                            unetServerUrlAndroid = unetUrl;

                        PlayerPrefs.SetString("admob_banner", admobBannerID);
                        PlayerPrefs.SetString("admob_inst", admobInstID);
                        PlayerPrefs.SetString("admob_video", admobVideoID);
                        PlayerPrefs.SetString("unity_video", unityVideoID);
                        PlayerPrefs.SetString("unet_url", unetUrl);

                    }

                    AAAdmob.instance.useCustom = true;

                    initUnityAds();
                    AAAdmob.instance.Init();

                    checkADS = true;

                    checking = false;
                    checkOver = true;

                }
                else
                {
                    Debug.Log("json is wrong format!");
                    yield return new WaitForSeconds(5);
                    checkInternetForAds();
                }
            } else
            {
                Debug.Log("it's not a json!");
                yield return new WaitForSeconds(5);
                checkInternetForAds();
            }

        }
    }

    void Update()
    {
        if (_currentTimer == -1)
        {
            if (_waitTimer.Count > 0)
            {
                _startTimer = Time.time;
                foreach (var item in _waitTimer)
                {
                    _currentTimer = item.Key;
                    _currentAction = item.Value;
                    _waitTimer.Remove(_currentTimer);
                    break;
                }
            }
        }
        else
        {
            if (Time.time - _startTimer >= _currentTimer && _currentAction != null)
            {
                _currentAction();

                _currentTimer = -1;
            }
        }
    }
}
