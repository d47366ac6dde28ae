using UnityEngine;

public class StageStart : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	public void SetClose()
	{
        gameObject.SetActive(false);
	}
}
