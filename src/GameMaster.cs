/*
 * Sets up a dungeon floor scene. Awake publishes the scene's enemy lists to static fields and
 * starts the floor music. Start saves, then places the hero at the start point chosen by
 * s_floorInt with the companion beside it. ResetEnemyObject clears the static lists, and progress
 * is also saved when the app is paused.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class GameMaster : MonoBehaviour
{

    public int bgmNumber;
    public string stageName;

    public Transform[] startPointList;

    /// <summary>
    /// Start point index for the next floor scene. MoveFloor sets it before loading, and HomeMaster
    /// resets it to 0.
    /// </summary>
    public static int s_floorInt;


    public GameObject[] randamEnemyList1;
    public static GameObject[] s_randamEnemyList1;

    public GameObject[] randamEnemyList2;
    public static GameObject[] s_randamEnemyList2;

    public GameObject rareEnemy;
    public static GameObject s_rareEnemy;

    public int eventStrongRate = 1;




    private void Awake()
    {
        // Copied in Awake, so the lists are available to the Start of other objects in the same
        // scene.
        s_randamEnemyList1 = randamEnemyList1;
        s_randamEnemyList2 = randamEnemyList2;
        s_rareEnemy = rareEnemy;
        SoundManager.Instance.PlayBGM(bgmNumber);
    }

    private void Start()
    {
        Init();
    }


    public static void ResetEnemyObject()
    {
        s_randamEnemyList1 = null;
        s_randamEnemyList2 = null;
        s_rareEnemy = null;
    }

    public void Init()
    {
        CommonCanvas.s_commonCanvas.ShowStageLogo(stageName);
        SavableSingleton<SaveData>.Instance.Save();
        Hero.s_hero.SetNoneEnemy();
            // An index past the end of startPointList falls back to the first start point, so
            // s_floorInt 3 with two points uses point 0.
            try
            {
            Hero.s_hero.transform.position = startPointList[s_floorInt].position;
            }
            catch(IndexOutOfRangeException e)
            {
            Hero.s_hero.transform.position = startPointList[0].position;
            }
       
        if (Friend.s_friend != null)
        {
            Friend.s_friend.transform.position = Hero.s_hero.transform.position;

        }

        Hero.s_hero.touchPoint.MoveStop();
    }


    void OnApplicationPause(bool pauseStatus)
    {
        // Saves only when the app goes to the background.
        if (pauseStatus)
        {
            SavableSingleton<SaveData>.Instance.Save();
        }
        else
        {
        }
    }

}
