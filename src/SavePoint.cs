/*
 * Heals the hero to full and shows the save message when the hero enters the trigger, but only if
 * the last tap was within 0.4 units of the point and the hero within 0.7.
 */
using UnityEngine;

public class SavePoint : MonoBehaviour
{
   [Multiline]
   public string[] saveMessage;
   
   private void OnTriggerEnter2D(Collider2D col)
   {
      if(col.tag == "Hero")
      {
         if (
            Vector2.Distance(transform.position, TouchPoint.s_clickVec) < 0.4f &&
             Vector2.Distance(transform.position,TouchPoint.s_heroVec) <0.7f)
         {
            CommonCanvas.s_commonCanvas.textBox.GetMessageText(saveMessage);
            col.GetComponent<Hero>().HeelMax();
            
         }
      }
   }
}
