/*
 * Confirm dialog for a rewarded video. Init shows it with effect 3 and raises the panel flag.
 * SelfClose just hides it, while DougaStart asks the scene's HomeMaster to show the ad before
 * hiding it; both exits clear isSomeThingPanelOpen.
 */
using UnityEngine;
using UnityEngine.UI;

public class DougaPanel : MonoBehaviour
{
   public Button yesButton;
   public Button noButton;
   
   
   public void Init()
   {

       CommonCanvas.isSomeThingPanelOpen = true;
       SoundManager.Instance.PlaySE(3);
       this.gameObject.SetActive(true);


   }

   public void SelfClose()
   {
       CommonCanvas.isSomeThingPanelOpen = false;
       SoundManager.Instance.PlaySE(1);
       this.gameObject.SetActive(false);
   }

   public void DougaStart()
   {
       GameObject.FindObjectOfType<HomeMaster>().ShowRewardedAd();
       CommonCanvas.isSomeThingPanelOpen = false;
       this.gameObject.SetActive(false);
   }
}
