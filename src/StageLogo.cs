/*
 * Hides its own GameObject when SelfClose is called; it has no other state.
 */
using UnityEngine;

public class StageLogo : MonoBehaviour
{
    public void SelfClose() {
        gameObject.SetActive(false);
    }
}
