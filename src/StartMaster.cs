/*
 * On start, plays background track 0, shows the opening text, and adds three to item slot 0 before
 * saving; this runs every time the object starts.
 */
using UnityEngine;

public class StartMaster : MonoBehaviour
{
   [Multiline]
   public string[] stringList;


   // Start is called before the first frame update
   void Start()
   {
      SoundManager.Instance.PlayBGM(0);
      
      CommonCanvas.s_commonCanvas.textBox.GetText(stringList);

      //アップデートに伴う初期アイテム配布
      SavableSingleton<SaveData>.Instance.itemSaveDataList[0].haveAmount += 3;
      SavableSingleton<SaveData>.Instance.Save();
   }
}
