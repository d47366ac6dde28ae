/*
 * When the Hero enters the trigger, plays BGM 9 and activates fog.
 */
using UnityEngine;

public class BGMChanger : MonoBehaviour {

	public GameObject fog;

	void OnTriggerEnter2D (Collider2D col){
		if(col.tag == "Hero"){
			SoundManager.Instance.PlayBGM(9);
			fog.SetActive(true);
		}
	}
}
