/*
 * Runs the recruit conversation with one companion NPC. Init shows the first line, each box press
 * advances, and the last line brings up yes and no buttons priced in red crystals. Yes spends the
 * crystals, marks the companion's slot as obtained, saves and destroys the NPC; no shows the
 * refusal line. After either answer, a later box press closes the box and clears
 * isSomeThingPanelOpen.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;

public class FriendTextBox : MonoBehaviour
{
   public Text talkText;
   public Text msgText;
   public GameObject kakkoText;
   public Button yesButton;
   public Button noButton;
   public Text valueText;

   private int count;

   private FriendTextSet textSet;

   private bool isEnd;

   private GameObject friendObject;

   public void Init(FriendTextSet friendTextSet,GameObject friendNPC)
   {
      CommonCanvas.isSomeThingPanelOpen = true;

      friendObject = friendNPC;



      isEnd = false;
       msgText.text = string.Empty;
       talkText.text = string.Empty;

      yesButton.gameObject.SetActive(false);
      noButton.gameObject.SetActive(false);

      kakkoText.SetActive(true);


      textSet = friendTextSet;
      this.gameObject.SetActive(true);

      count = 0;


      ShowTalkText();

      // A single line is also the last one: the first press shows it again with yes and no.
      if (textSet.talkList.Length == 1)
      {
         count = 0;
      }

   }

   public void ShowTalkText()
   {
      SoundManager.Instance.PlaySE(3);
      try
      {
         talkText.text = textSet.talkList[count];
      }
      catch (System.IndexOutOfRangeException e)
      {
         talkText.text = "!!!";

      }


      kakkoText.SetActive(true);
      count ++;


   }

   public void PressBoxButton()
   {

      // A null set or a null line list closes the box immediately.
      try
      {
         var lineCount = textSet.talkList.Length;
         
      }
      catch (NullReferenceException e)
      {
         this.gameObject.SetActive(false);

         CommonCanvas.isSomeThingPanelOpen = false;

         return;
      }


      if (count + 1 < textSet.talkList.Length)
      {
          ShowTalkText();
      }
      else if (count + 1 == textSet.talkList.Length)
      {
          ShowTalkText();
         
         yesButton.gameObject.SetActive(true);
         noButton.gameObject.SetActive(true);

         valueText.text = "x " + textSet.value;

         // Yes stays disabled while the saved crystals are below the price.
         if (SavableSingleton<SaveData>.Instance.moneyData.redCrystal < textSet.value)
         {
            yesButton.interactable = false;
         }
         else
         {
            yesButton.interactable = true;
         }
            
      
      }

      if (isEnd)
      {
         SelfClose();
      }
      
       
   }

   public void PressYesButton()
   {
      SavableSingleton<SaveData>.Instance.moneyData.redCrystal -= textSet.value;
      SavableSingleton<SaveData>.Instance.friendDataList[textSet.friendNumber].getBoolInt = 1;
      SavableSingleton<SaveData>.Instance.Save();
      Header.s_header.SetMoneyText();

      SoundManager.Instance.PlaySE(18);
      yesButton.gameObject.SetActive(false);
      noButton.gameObject.SetActive(false);

      kakkoText.SetActive(false);
      talkText.text = string.Empty;
      
      // friendNumber indexes both the save's friendDataList and the friend panel's contentList.
      string friendName = CommonCanvas.s_commonCanvas.friendPanel.contentList[textSet.friendNumber].charaNameText.text;

      msgText.text = "<color=yellow>" + friendName + "</color> が仲間になりました。";
      
      Destroy(friendObject);
      
      // isEnd turns true only after one second, so presses during that second do not close the
      // box; the coroutine is started by name.
      StartCoroutine("SetEnd");

   }

   IEnumerator SetEnd()
   {
      
     yield return new WaitForSeconds(1.0f);

     isEnd = true;

   }

   public void PressNoButton()
   {
      SoundManager.Instance.PlaySE(3);

      yesButton.gameObject.SetActive(false);
      noButton.gameObject.SetActive(false);

      talkText.text = textSet.noString;
      isEnd = true;
   }

   public void SelfClose()
   {
      SoundManager.Instance.PlaySE(1);
      this.gameObject.SetActive(false);

      CommonCanvas.isSomeThingPanelOpen = false;
   }
}
