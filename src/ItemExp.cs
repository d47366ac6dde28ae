using UnityEngine;

public class ItemExp : ItemScript
{
    public override void UseItem()
    {
        base.UseItem();
        SoundManager.Instance.PlaySE(4);
    }
}
