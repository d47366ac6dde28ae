/*
 * Enables its button only while the saved red crystal count covers amount, then refreshes the
 * header's money display.
 */
using UnityEngine;
using UnityEngine.UI;

public class RareContent : MonoBehaviour
{
   public Button button;
   public int amount;

   

   public void Init()
   {
      if(SavableSingleton<SaveData>.Instance.moneyData.redCrystal < amount)
      {
         button.interactable = false;
      }
      else
      {
         button.interactable = true;
      }

      Header.s_header.SetMoneyText();
   }

}
