/*
 * Holds the companion rows and the static index of the summoned one, and persists across scene
 * loads as a single instance. Init redraws each row by ownership and stops the hero while the
 * panel is open. ResetAllFriend clears the summon state, and SelfClose hides the panel and resumes
 * the hero.
 */
using UnityEngine;
using UnityEngine.UI;

public class FriendPanel : MonoBehaviour
{


    public Transform contentBG;

    public FriendContent[] contentList;

    public static int openContntNumber = -1;

    public static FriendPanel s_FriendPanel;


    private void Awake()
    {
        // A second copy from a later scene load is destroyed, so s_FriendPanel keeps pointing at
        // the first.
        if (s_FriendPanel != null)
        {
            Destroy(gameObject);
        }
        else
        {
            DontDestroyOnLoad(gameObject);
            s_FriendPanel = this;
        }
    }


    public void ResetAllFriend()
    {
        openContntNumber = -1;
        // Redraws every row with Init, owned or not. Each row is Reset first so that health and
        // death marks start fresh.
        for(int i = 0; i < contentList.Length; i++)
        {
            contentList[i].Reset();
            contentList[i].Init(i);
        }
    }

    public void Init()
    {
        for(int i = 0; i < contentList.Length; i++)
        {
            // A getBoolInt of zero means not yet obtained. friendDataList needs an entry for each
            // row.
            if(SavableSingleton<SaveData>.Instance.friendDataList[i].getBoolInt != 0)
            {
                contentList[i].Init(i);
            }
            else
            {
                contentList[i].BeforeGetInit();
            }
           
        }
        gameObject.SetActive(true);
        Hero.s_hero.touchPoint.MoveStopOnly();
    }


    public void CheckAllKyokaButton()
    {
        for (int i = 0; i < contentList.Length; i++)
        {
            contentList[i].CheckKyokaButton();
        }
    }


    public void SelfClose()
    {
        SoundManager.Instance.PlaySE(1);
        Hero.s_hero.touchPoint.WaitHero();
        gameObject.SetActive(false);
    }

    
}
