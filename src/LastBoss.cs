/*
 * Removes this object at start when the saved event rank is 8 or more, after logging the map and
 * event ranks.
 */
using UnityEngine;

public class LastBoss : MonoBehaviour {

	void Start () {
        Debug.Log("現在のマップランクは" + SaveData.Instance.mapRank + "Eventランクは" + SaveData.Instance.eventRank);
		if(SaveData.Instance.eventRank >= 8)
		{
			Destroy(gameObject);
		}

	}


}
