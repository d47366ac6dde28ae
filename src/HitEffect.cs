using UnityEngine;

public class HitEffect : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	//呼びだされると、自分の.SetActive(false)を呼び出す関数
	public void SelfClose(){
		this.gameObject.SetActive(false);
	}
}
