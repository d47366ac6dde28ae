/*
 * Floor exit: when the hero touches the trigger, it plays a sound, stores startPointNum for the
 * next scene's GameMaster and loads nextFloorName.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class MoveFloor : MonoBehaviour {

    public string nextFloorName;
    public int startPointNum;

    void OnTriggerEnter2D(Collider2D col)
    {
        if(col.tag == "Hero")
        {
            SoundManager.Instance.PlaySE(11);
            GameMaster.s_floorInt = startPointNum;
            SceneManager.LoadScene(nextFloorName);
        }
       
    }

}
