using UnityEngine;

public class EnemyCreateEffect : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	void SelfClose()
	{
		transform.parent.gameObject.SetActive(false);
	}
}
