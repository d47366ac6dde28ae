/*
 * Holds one prefab for EffectCanvas. GetInstance hands back an inactive child made active again,
 * or, when every child is in use, a new instance of the prefab put under the pool.
 */
using UnityEngine;

public class Pool : MonoBehaviour
{
    public GameObject prefab;

    public GameObject GetInstance()
    {
        foreach (Transform t in transform)
        {
            if (!t.gameObject.activeSelf)
            {
                t.gameObject.SetActive(true);
                return t.gameObject;
            }
        }

        GameObject obj = Instantiate(prefab);
        obj.transform.SetParent(transform);
        return obj;
    }
}
