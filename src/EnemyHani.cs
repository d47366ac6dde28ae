/*
 * Child trigger that widens the area where the parent Enemy counts as touching the Hero. It sets
 * and clears the parent's isHitedHero, and turns its own collider off once the parent's hp is zero
 * or less.
 */
using UnityEngine;

public class EnemyHani : MonoBehaviour {

    Enemy enemy;
    
	void Awake()
    {
        enemy = transform.parent.GetComponent<Enemy>();
        gameObject.layer = 0;
    }

    void Update()
    {
        if(enemy.status.hp <= 0)
        {
            GetComponent<Collider2D>().enabled = false;
        }
    }

    void OnTriggerEnter2D(Collider2D col)
    {
        if (col.tag == "Hero")
        {
            enemy.isHitedHero = true;
        }

    }

    void OnTriggerExit2D(Collider2D col)
    {
        if (col.tag == "Hero")
        {
            enemy.isHitedHero = false;
        }
    }
}
