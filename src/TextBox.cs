/*
 * Shows talk or message strings one at a time. GetText and GetMessageText store an array, show its
 * first entry and advance count; PressBoxButton steps through the rest and hides the box once
 * count reaches the array length. isTalkTextBool picks between talkText with its bracket object
 * and msgText. ShowRandomText and ShowLevelText show one string and leave gotMsgList null, so the
 * next press closes the box.
 */
using UnityEngine;
using UnityEngine.UI;

public class TextBox : MonoBehaviour {
    // talk
    public Text talkText;
    // massage
    public Text msgText;
    // 「」
    public GameObject kakkoText;

    /// <summary>
    /// The strings of the current sequence. It is null after a single-string show or before any
    /// call, and the press handlers treat null as finished.
    /// </summary>
    string[] gotMsgList;
    /// <summary>
    /// Index of the next string to show; reaching gotMsgList.Length ends the sequence.
    /// </summary>
    int count;

    bool isTalkTextBool;

    /// <summary>
    /// Resets the shared state before every show and sets isSomeThingPanelOpen; GetMessageText
    /// clears that flag again after its first entry.
    /// </summary>
    private void TextInit() {
        CommonCanvas.isSomeThingPanelOpen = true;
        gotMsgList = null;
        talkText.text = string.Empty;
        msgText.text = string.Empty;
        kakkoText.SetActive(false);

        count = 0;
    }

    public void GetText(string[] msgList) {
        isTalkTextBool = true;
        TextInit();
        gotMsgList = msgList;
        gameObject.SetActive(true);

        ShowTalkText();
    }

    public void ShowTalkText() {
        SoundManager.Instance.PlaySE(3);
        // An index past the end, such as index 0 of an empty array given to GetText, shows a fixed
        // fallback instead of throwing.
        try {
            talkText.text = gotMsgList[count];
        }
        catch(System.IndexOutOfRangeException) {
            talkText.text = "!!!";
        }

        kakkoText.SetActive(true);
        count++;
    }

    public void ShowRandomText(string[] randomList) {
        isTalkTextBool = true;
        TextInit();
        gameObject.SetActive(true);
        // Random.Range with int bounds excludes the upper bound, so every index is valid; an empty
        // list gives index 0 and hits the fallback.
        int index = Random.Range(0, randomList.Length);

        SoundManager.Instance.PlaySE(3);
        try {
            talkText.text = randomList[index];
        }
        catch (System.IndexOutOfRangeException) {
            talkText.text = "!!!";
        }

        kakkoText.SetActive(true);
    }

    public void ShowLevelText(string[] levelTextList) {
        isTalkTextBool = true;
        TextInit();
        gameObject.SetActive(true);

        // eventRank picks the entry and is clamped to the last one, so rank 7 with four entries
        // shows index 3. A negative rank, or an empty list where the clamp gives -1, falls to the
        // fallback.
        int rank = SavableSingleton<SaveData>.Instance.eventRank;

        if (rank >= levelTextList.Length) {
            rank = levelTextList.Length - 1;
        }

        SoundManager.Instance.PlaySE(3);
        try {
            talkText.text = levelTextList[rank];
        }
        catch (System.IndexOutOfRangeException) {
            talkText.text = "!!!";
        }

        kakkoText.SetActive(true);
    }

    public void GetMessageText(string[] msgList) {
        isTalkTextBool = false;
        TextInit();
        gotMsgList = msgList;
        gameObject.SetActive(true);

        ShowMessageText();
        // Message sequences do not keep the open flag; unlike talk sequences, it is cleared right
        // after the first entry.
        CommonCanvas.isSomeThingPanelOpen = false;
    }

    public void ShowMessageText() {
        SoundManager.Instance.PlaySE(3);
        try {
            msgText.text = gotMsgList[count];
        }
        catch(System.IndexOutOfRangeException) {
            msgText.text = "???";
        }

        kakkoText.SetActive(false);
        count++;
    }

//  Boxをタッチして移行
    public void PressBoxButton() {
        try {
            int msgCount = gotMsgList.Length;
        }
        catch(System.NullReferenceException) {
            gameObject.SetActive(false);
            CommonCanvas.isSomeThingPanelOpen = false;
            return;
        }
                    if (count >= gotMsgList.Length) {
                gameObject.SetActive(false);
                CommonCanvas.isSomeThingPanelOpen = false;
            }
        else if(isTalkTextBool){
            ShowTalkText();
        }
        else {
            ShowMessageText();
        }
    }

    /// <summary>
    /// Same stepping as PressBoxButton, except that finishing sets PrologeMaster.isBakuhatu. A null
    /// list hides the box without clearing isSomeThingPanelOpen.
    /// </summary>
    public void PressBoxButtonProloge() {
        try {
            int msgCount = gotMsgList.Length;
        }
        catch (System.NullReferenceException) {
            gameObject.SetActive(false);
            return;
        }
        if (count >= gotMsgList.Length) {
            PrologeMaster.isBakuhatu = true;
            gameObject.SetActive(false);
            CommonCanvas.isSomeThingPanelOpen = false;
        }
        else if(isTalkTextBool){
            ShowTalkText();
        }
        else {
            ShowMessageText();
        }
    }
}
