/*
 * Sends the hero back to the Home scene. A tap within 0.8 units arms the point; the hero then
 * touching its trigger while armed and not hit starts the change 0.3 seconds later.
 */
using UnityEngine.SceneManagement;
using UnityEngine;

public class TranditionPoint : MonoBehaviour
{
   public int pointNumber;
   private bool isTranditionEnable;
   private Vector2 vec;
   
   void Update()
   {
      if(Input.GetMouseButtonDown(0))
      {
         vec = (Vector2) Camera.main.ScreenToWorldPoint(Input.mousePosition);
         if (Vector2.Distance(transform.position, vec) < 0.8f)
         {
            // The point stays armed until it is used or cleared by SetDisable; taps elsewhere do
            // not disarm it.
            isTranditionEnable = true;
         }
      }
   }

   public void SetDisable()
   {
      isTranditionEnable = false;
   }

   void OnTriggerEnter2D(Collider2D col)
   {
      if (col.tag == "Hero" &&
          isTranditionEnable &&
          !Hero.s_hero.GetComponent<TouchPoint>().GetHitStatus())
      {
         isTranditionEnable = false;

         // Invoke finds Trandition by name, so renaming that method breaks this without a compile
         // error.
         Invoke("Trandition", 0.3f);
      }
   }

   void Trandition()
   {
      GameMaster.ResetEnemyObject();
      SceneManager.LoadScene("Home");
      SoundManager.Instance.PlaySE(11);
   }
}
