/*
 * Base item: holds the item's status data. Each item type overrides UseItem to apply its effect.
 */
using UnityEngine;

public class ItemScript : MonoBehaviour {
    public ItemStatus itemStatus;



    public virtual void UseItem()
    {
        
    }
}
