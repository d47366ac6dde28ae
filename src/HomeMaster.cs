/*
 * Sets up the home scene. Awake applies the saved music and sound mute settings. Start resets the
 * companions, the floor index and the hero's position and health, and shows the intro text on the
 * first game only. It also shows an interstitial ad after a return from death. ShowRewardedAd
 * offers a video ad whose callback grants crystals.
 */
using UnityEngine;
using UnityEngine.Advertisements;


public class HomeMaster : MonoBehaviour
{
    public string stageName;
    public Transform startPoint;

    [Multiline]
    public string[] firstText;



    private void Awake()
    {
        SoundManager.Instance.volume.BGM = 0.6f;
        SoundManager.Instance.SetbgmMute(SavableSingleton<SaveData>.Instance.bgmBoolInt);
        SoundManager.Instance.SetseMute(SavableSingleton<SaveData>.Instance.seBoolInt);
    }

    // Use this for initialization
    void Start()
    {
        if( FriendPanel.s_FriendPanel != null)
        {
            // Clears any summoned companion and redraws all rows, and the live Friend is hidden
            // below.
            FriendPanel.s_FriendPanel.ResetAllFriend();
        }
       
        Hero.s_hero.SetNoneEnemy();
        // Back home, the next floor scene starts from its first start point.
        GameMaster.s_floorInt = 0;
        Hero.s_hero.transform.position = startPoint.position;
        Hero.s_hero.touchPoint.MoveStop();
        if(Friend.s_friend != null)
        {
            Friend.s_friend.gameObject.SetActive(false);
        }
        CommonCanvas.s_commonCanvas.ShowStageLogo(stageName);
        Hero.s_hero.HeelMax();
        SoundManager.Instance.PlayBGM(0);
        // firstGame flips to 1 and is saved before the text shows, so the intro appears only once.
        if(SavableSingleton<SaveData>.Instance.firstGame == 0)
        {
            SavableSingleton<SaveData>.Instance.firstGame = 1;
            SavableSingleton<SaveData>.Instance.Save();
            CommonCanvas.s_commonCanvas.textBox.GetText(firstText);

        }
        // The flag is cleared before the ad, so the next return home shows none.
        if(HeroDeathPanel.isDeathHome)
        {
            HeroDeathPanel.isDeathHome = false;
            FindObjectOfType<AdmobManager>().ShowInter();
        }

        Advertisement.Initialize("YOUR_UNITY_ADS_GAME_ID");


    }

    public void ShowRewardedAd()
    {
        // When no ad is ready, the call does nothing.
        if (Advertisement.IsReady("rewardedVideoZone"))
        {
            var options = new ShowOptions { resultCallback = HandleShowResult };
            Advertisement.Show("rewardedVideoZone", options);
        }
        else
        {
        }
    }
    private void HandleShowResult(ShowResult result)
    {
        switch (result)
        {
            case ShowResult.Finished:
                // Only a finished view pays out 10 blue crystals and copies koukokuAmount into
                // beforeDougaKoukokuCount.
                SavableSingleton<SaveData>.Instance.moneyData.blueCrystal += 10;
                SavableSingleton<SaveData>.Instance.beforeDougaKoukokuCount = SavableSingleton<SaveData>.Instance.koukokuAmount;
                SavableSingleton<SaveData>.Instance.Save();
                Header.s_header.SetMoneyText();
                // Every outcome restores portrait orientation after the ad.
                Screen.orientation = ScreenOrientation.Portrait;
                break;
            case ShowResult.Skipped:
               
                Screen.orientation = ScreenOrientation.Portrait;
                break;
            case ShowResult.Failed:
                Screen.orientation = ScreenOrientation.Portrait;
                break;
        }
    }

}
