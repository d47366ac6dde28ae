/*
 * Shows a given gold amount string and can hide its own object.
 */
using UnityEngine;
using UnityEngine.UI;

public class GoldTextObject : MonoBehaviour
{

    public Text goldText;

    public void SetGoldText(string amount)
    {
        goldText.text = amount;
    }

    public void SetClose()
    {
        gameObject.SetActive(false);
    }
}
