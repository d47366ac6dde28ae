/*
 * Return item: closes the item window and, outside the Home scene, plays a sound and loads Home
 * asynchronously. In Home it only closes the window.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class MoveItem : ItemScript
{
    public override void UseItem()
    {
        base.UseItem();
        CommonCanvas.s_commonCanvas.itemPanel.SelfClose();
        var active = SceneManager.GetActiveScene().name;
        if (active != "Home")
        {
            SoundManager.Instance.PlaySE(11);
            SceneManager.LoadSceneAsync("Home");
        }
    }
}
