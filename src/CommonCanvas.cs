/*
 * Persistent canvas singleton that every scene reaches through s_commonCanvas to open panels, show
 * the stage title, share posts and shake the camera. Each Open method plays effect 0, raises the
 * shared isSomeThingPanelOpen flag and calls the panel's Init; DougaPanel and FriendTextBox clear
 * the flag when they close. ShowStageLogo also counts stage entries in the save to pace
 * interstitial ads. The save is written whenever a stage logo is shown and when the application
 * quits.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using SWorker;
using Random = UnityEngine.Random;

public class CommonCanvas : MonoBehaviour
{

    public GameObject stageLogo;
    public Text stageLogoText;

    [HideInInspector]
    public string stageNameString;
    public static CommonCanvas s_commonCanvas;

    //なにかしらのパネルが開いているか
    public static bool isSomeThingPanelOpen;

    public TextBox textBox;

    public StatusPanel statusPanel;

    public ItemPanel itemPanel;

    public Setting settingPanel;

    public ItemShopPanel itemShopPanel;

    public ShopPanel shopPanel;

    public SoubiShopPanel soubiShopPanel;

    public RareShopPanel rareShopPanel;

    public DougaPanel dougaPanel;
    public KaidanPanel kaidanPanel;

    public ReviewPanel reviewPanel;

    public FriendPanel friendPanel;

    public FriendTextBox friendTextBox;

    public TenseiPanel tenseiPanel;

    public GameObject sceneStartObject;

    public Sprite[] zokuseiImageList;

    public GameObject redCrystal;
    public GameObject[] blueMetalList;

    [HideInInspector]
    public int createPointNumber;

    public HeroDeathPanel heroDeathPanel;

    private void Awake()
    {

        // The count includes this object, so a copy brought by a later scene destroys itself, and
        // the first canvas, the frame rate and s_commonCanvas stay in place.
        GameObject[] canvases = GameObject.FindGameObjectsWithTag("CommonCanvas");

        if (1 < canvases.Length)
        {
            Destroy(this.gameObject);
        }

        else
        {
            //24fps設定
            Application.targetFrameRate = 24;

            DontDestroyOnLoad(this.gameObject);
            s_commonCanvas = this;

            // Reading slot 0 throws when the save has no companion entries, as with a fresh save;
            // every slot is then filled with a new FriendData and saved.
            try
            {
                var getBoolInt = SavableSingleton<SaveData>.Instance.friendDataList[0].getBoolInt;
            }
            catch (NullReferenceException)
            {
                for (int i = 0; i < SavableSingleton<SaveData>.Instance.friendDataList.Length; i++)
                {

                    SavableSingleton<SaveData>.Instance.friendDataList[i] = new FriendData();
                }

                SavableSingleton<SaveData>.Instance.Save();

            }
            
           



        }


    }
    public void ShowStageLogo(string stageName)
    {

        stageNameString = stageName;
        Header.s_header.SetStageName();
        sceneStartObject.SetActive(true);
        stageLogoText.text = stageNameString;
        stageLogo.SetActive(true);

        // The counter is saved below, so ad pacing carries across sessions.
        SavableSingleton<SaveData>.Instance.koukokuAmount++;


        // After the increment, counts of 5, 12, 19 and so on pass this check, which gives an ad on
        // every seventh stage start, beginning with the fifth.
        if (SavableSingleton<SaveData>.Instance.koukokuAmount % 7 == 5)
        {
            try
            {
                // FindObjectOfType returns null when no AdmobManager exists; the resulting
                // exception is swallowed so the stage still starts.
                FindObjectOfType<AdmobManager>().ShowInter();    
            }
            catch (NullReferenceException)
            {
                //ignore 
            }
            
            
        }


        SavableSingleton<SaveData>.Instance.Save();
    }

    public void OpenStatusPanel()
    {
        SoundManager.Instance.PlaySE(0);
        isSomeThingPanelOpen = true;
        statusPanel.Init();
    }

    public void OpenItemPanel()
    {
        SoundManager.Instance.PlaySE(0);
        isSomeThingPanelOpen = true;
        itemPanel.Init();
    }

    public void OpenSettingPanel()
    {
        SoundManager.Instance.PlaySE(0);
        isSomeThingPanelOpen = true;
        settingPanel.Init();
    }

    public void OpenItemShopPanel()
    {
        SoundManager.Instance.PlaySE(0);
        isSomeThingPanelOpen = true;
        itemShopPanel.Init();
    }

    public void OpenShopPanel()
    {
        SoundManager.Instance.PlaySE(0);
        isSomeThingPanelOpen = true;
        shopPanel.Init();
    }

    public void OpenSoubiShopPanel()
    {
        SoundManager.Instance.PlaySE(0);
        isSomeThingPanelOpen = true;
        soubiShopPanel.Init();
        
    }

    public void OpenRareShopPanel()
    {
        SoundManager.Instance.PlaySE(0);
        isSomeThingPanelOpen = true;
        rareShopPanel.Init();

    }


    public void OpenKaidanPanel()
    {
        SoundManager.Instance.PlaySE(0);
        isSomeThingPanelOpen = true;
        kaidanPanel.Init();

    }

    public void OpenReviewPanel()
    {
        SoundManager.Instance.PlaySE(0);
        isSomeThingPanelOpen = true;
        reviewPanel.Init();

    }

    public void OpenFriendPanel()
    {
        SoundManager.Instance.PlaySE(0);
        isSomeThingPanelOpen = true;
        friendPanel.Init();
    }

    public void OpenTenseiPanel()
    {
        SoundManager.Instance.PlaySE(0);
        isSomeThingPanelOpen = true;
        tenseiPanel.Init();
    }


    public void OpenSns(string msg)
    {

        // An empty message is replaced with the default promotional text, which carries the store
        // link and a hashtag.
        if (msg == string.Empty)
        {
            string url = "https://play.google.com/store/apps/details?id=com.ralbevia.yupara";

             msg = "【拡散希望】村の女の子のおじいちゃんが地下闘技場を建設中。完成にはツイートが多く必要です！ 勇者のパラドックス\n" + url + "\n #勇パラ";

        }
        

        SocialWorker.CreateChooser(msg, string.Empty, null);

        
    }


    //揺れ
    public static void ShakeDisplay()
    {
        // Shakes the main camera 0.4 units vertically for 0.4 seconds.
        iTween.ShakePosition(Camera.main.gameObject, iTween.Hash("y", 0.4f, "time", 0.4f));
    }

    void OnApplicationQuit()
    {

        // Writes any in-memory changes that remain, such as sound toggles, which are not saved
        // when they change.
        SavableSingleton<SaveData>.Instance.Save();
    }
}
