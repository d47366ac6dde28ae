/*
 * Stair point. When the hero enters its trigger and TouchPoint reports no hit status, it shows a
 * hint text or opens the stairs panel, depending on the saved map rank. Update separately records
 * a click within 0.8 world units of the point.
 */
using UnityEngine;

public class KaidanPoint : MonoBehaviour
{

    bool isTranditionEnable;
    Vector2 vec;

    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            vec = (Vector2)Camera.main.ScreenToWorldPoint(Input.mousePosition);
            if (Vector2.Distance(transform.position, vec) < 0.8f)
            {
                isTranditionEnable = true;
            }
        }
    }

    void OnTriggerEnter2D(Collider2D col)
    {
        if (col.tag == "Hero" &&
        !Hero.s_hero.GetComponent<TouchPoint>().GetHitStatus())
        {
            isTranditionEnable = false;
            // At mapRank 0, two fixed hint lines are shown instead of the panel.
            if (SavableSingleton<SaveData>.Instance.mapRank == 0)
            {

                string[] footStepText = { "まずは村長の話を聞いてみよう...。", "たしか、北の滝のあたりにいたはずだ...。" };
                CommonCanvas.s_commonCanvas.textBox.GetText(footStepText);
            }
            else
            {
                CommonCanvas.s_commonCanvas.OpenKaidanPanel();
            }
        }
    }
}
