/*
 * When the hero bumps into it, opens the tensei panel if the hero is level 100 or higher, and
 * otherwise shows its talk lines.
 */
using UnityEngine;

public class TenseiObject : MonoBehaviour
{
   [Multiline]
   public string[] talkList;

   private void OnCollisionEnter2D(Collision2D col)
   {
      if (col.gameObject.tag == "Hero")
      {

         if (Hero.s_hero.status.level >= 100)
         {
            CommonCanvas.s_commonCanvas.OpenTenseiPanel();
         }
         else
         {

            CommonCanvas.s_commonCanvas.textBox.GetText(talkList);
         }
      }
   }

}
