/*
 * Handles one entry in the map list. mapNumber is the one-based index given to Init, and a marker
 * shows while pressMapRank is below it. Pressing raises pressMapRank to mapNumber, saves, and
 * loads the scene named "Game" followed by that number.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class KaidanContent : MonoBehaviour
{
    private int mapNumber;
    public GameObject newImageObject;

    public void Init(int num) {
        mapNumber = num + 1;
        if (SavableSingleton<SaveData>.Instance.pressMapRank < mapNumber) {
            newImageObject.SetActive(true);
        }
        else {
            newImageObject.SetActive(false);
        }
        gameObject.SetActive(true);
    }

    public void PressButton() {
        if (SavableSingleton<SaveData>.Instance.pressMapRank < mapNumber) {
            SavableSingleton<SaveData>.Instance.pressMapRank = mapNumber;
            SavableSingleton<SaveData>.Instance.Save();
        }
        SceneManager.LoadSceneAsync("Game" + mapNumber);
        FindObjectOfType<KaidanPanel>().TranditionClose();    
        SoundManager.Instance.PlaySE(11);
    }
}
