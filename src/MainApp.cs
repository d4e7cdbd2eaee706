/*
 * Boots the app. Awake seeds device IDs into GAMEDATA, targets 60 fps and stops screen sleep,
 * keeps this object and each manager singleton across scene loads, then initialises ads. Start, a
 * coroutine, loads default prefabs, builds the background, loads all specs and opens the intro UI.
 * Other code reaches the shared GameData through SCSingleton<MainApp>.instance.GAMEDATA.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MainApp : SCSingleton<MainApp>
{

    public GameData GAMEDATA = new GameData();

    private Transform m_xMainObject = null;

    public MainApp()
    {
    }

    void Awake()
    {
        if(GAMEDATA != null)
        {
            GAMEDATA.InitDeviceID();
        }
        // Also copies the device ID into USER_DATA, which is separate from the login-data copy
        // that InitDeviceID sets.
        GAMEDATA.USER_DATA.strDeviceID = SystemInfo.deviceUniqueIdentifier.ToString();
        Application.targetFrameRate = 60;
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        DontDestroyOnLoad(gameObject);

        // Cached for GetMainTransform.
        m_xMainObject = GetComponent<Transform>();

        //################################################## MANAGER INIT ###########################################################
        DontDestroyOnLoad(SCSingleton<ResourceManager>.instance);
        // Every manager singleton is kept across scene loads, like this object.
        DontDestroyOnLoad(SCSingleton<UIManager>.instance);
        DontDestroyOnLoad(SCSingleton<PatchManager>.instance);
        DontDestroyOnLoad(SCSingleton<WebNetworkSendManager>.instance);
        DontDestroyOnLoad(SCSingleton<WebNetworkRecvManager>.instance);
        DontDestroyOnLoad(SCSingleton<FileIOManager>.instance);
        DontDestroyOnLoad(SCSingleton<SpecManager>.instance);
        DontDestroyOnLoad(SCSingleton<AudioManager>.instance);
        DontDestroyOnLoad(SCSingleton<IAPManager>.instance);
        DontDestroyOnLoad(SCSingleton<ADsManager>.instance);
        DontDestroyOnLoad(SCSingleton<SOLMEMEXManager>.instance);

        DontDestroyOnLoad(SCSingleton<GameManager>.instance);
        DontDestroyOnLoad(SCSingleton<SpecLoader>.instance);

        DontDestroyOnLoad(SCSingleton<EffectManager>.instance);
        DontDestroyOnLoad(SCSingleton<GPGSManager>.instance);
        DontDestroyOnLoad(SCSingleton<GameCenterManager>.instance);

        //############################################################################################################################

        SCSingleton<ADsManager>.instance.InitializeAds();
        Debug.Log("ADsManager is Init Success!!");
    }

    public Transform GetMainTransform()
    {
        return m_xMainObject;
    }

    IEnumerator Start()
    {
        // When no level is loading, it waits one frame before setup; during a level load it goes
        // on at once.
        if (Application.isLoadingLevel == false)
            yield return null;

        // Steps run in this order: default prefabs, background, all specs, then the intro UI.
        SCSingleton<ResourceManager>.instance.InitDefaultPrefab();

        SCSingleton<UIManager>.instance.CreateBackground();

        SCSingleton<SpecLoader>.instance.InitDefaultSpec_LoadAll();
        SCSingleton<UIManager>.instance.CreateUI("UIIntro");

        yield return null;
    }

    void Update()
    {

    }

}
