/*
 * Keeps a single header on screen. Awake destroys any extra copy; otherwise it publishes this one
 * as s_header and fills the currency labels from the save. Other panels call SetMoneyText after
 * changing money so the labels match the saved values.
 */
using UnityEngine;
using UnityEngine.UI;

public class Header : MonoBehaviour
{
    public static Header s_header;
    public Text stageNameText;
    public Text goldText;
    public Text blueText;
    public Text redText;

    public GameObject[] headerButton;

    private void Awake() {
        Header[] headers = FindObjectsOfType<Header>();
        if(headers.Length > 1) {
            Destroy(gameObject);
        }
        else {
            s_header = this;
            SetMoneyText();
        }
    }

    public void SetHeaderEnable(bool b) {
        for(int i = 0;i < headerButton.Length;i++) {
            headerButton[i].SetActive(b);
        }
    }

    public void SetStageName() {
        stageNameText.text = CommonCanvas.s_commonCanvas.stageNameString;
    }

    public void SetMoneyText() {
        goldText.text = SavableSingleton<SaveData>.Instance.moneyData.gold + "";
        blueText.text = SavableSingleton<SaveData>.Instance.moneyData.blueCrystal + "";
        redText.text = SavableSingleton<SaveData>.Instance.moneyData.redCrystal + "";
    }
}
