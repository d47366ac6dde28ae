/*
 * Persistent singleton canvas that shows pooled popups: normal and critical damage numbers and an
 * enemy-spawn effect. The static Show methods take an instance from the matching pool, parent it
 * under that pool, place it at the given position and reset its scale. They rely on s_effectCanvas
 * having been set by Awake.
 */
using System.Diagnostics;
using UnityEngine;
using UnityEngine.UI;
using Debug = UnityEngine.Debug;

public class EffectCanvas : MonoBehaviour
{

   public Pool textPool;

   public Pool criTextPool;

   public Pool enemyCreatePool;

   public static EffectCanvas s_effectCanvas;

   public GameObject hitEffect;
   public GameObject levelUpEffect;


   void Awake()
   {
       
       // Only the first tagged canvas survives scene loads and becomes s_effectCanvas; later
       // copies destroy themselves.
       GameObject[] canvases = GameObject.FindGameObjectsWithTag("EffectCanvas");

       if (1 < canvases.Length)
       {
           Destroy(this.gameObject);
       }

       else
       {
           DontDestroyOnLoad(this.gameObject);
           s_effectCanvas = this;
       }

   }

   public static void ShowDamageText(Vector3 pos, string amountString)
   {
       GameObject text = s_effectCanvas.textPool.GetInstance();
       text.GetComponent<GoldTextObject>().SetGoldText(amountString);
       text.transform.SetParent(s_effectCanvas.textPool.transform);
       text.transform.position = pos;
       // The scale is reset after reparenting because SetParent keeps the world scale by adjusting
       // the local scale, which would otherwise vary with the parent.
       text.transform.localScale = new Vector3(1,1,1);
   }
   
   public static void ShowCriDamageText(Vector3 pos, string amountString)
   {
       GameObject text = s_effectCanvas.criTextPool.GetInstance();
       text.GetComponent<GoldTextObject>().SetGoldText(amountString);
       text.transform.SetParent(s_effectCanvas.criTextPool.transform);
       text.transform.position = pos;
       text.transform.localScale = new Vector3(1,1,1);
   }
   
   public static void ShowEnemyCreate(Vector3 pos)
   {
       GameObject effect = s_effectCanvas.enemyCreatePool.GetInstance();
       Debug.Log(effect);
       effect.transform.SetParent(s_effectCanvas.enemyCreatePool.transform);
       effect.transform.position = pos;
       effect.transform.localScale = new Vector3(1,1,1);
   }
}
