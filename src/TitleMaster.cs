/*
 * Locks the screen to portrait, then after one second loads the Prologe scene when firstGame is
 * still 0, or Home otherwise.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class TitleMaster : MonoBehaviour
{
    private void Awake()
    {

         
    }

    void Start()
    {
        Screen.orientation = ScreenOrientation.Portrait;
        Invoke("MoveGameScene", 1.0f);

    }


    void MoveGameScene()
    {
        if (
            SavableSingleton<SaveData>.Instance.firstGame == 0
            )
        {

            SceneManager.LoadSceneAsync("Prologe");


        }
        else
        {
            SceneManager.LoadSceneAsync("Home");
        }

    }


}
