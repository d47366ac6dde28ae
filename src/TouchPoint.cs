/*
 * Moves the hero toward the point the player holds down. LateUpdate records the pressed world
 * position, shows a marker and picks a facing. FixedUpdate walks toward that point until a
 * collision or a stop call sets isHited. Static fields publish the hero and click positions that
 * NPC reads, and Init must run first because it creates the marker.
 */
using UnityEngine;
using System.Collections;

public class TouchPoint : MonoBehaviour {

	public GameObject nextPointPrefab;

	static GameObject nextPointObject;

	Vector2 vec;

	public static  Vector2 s_clickVec;

	SpriteRenderer sp;

	int spriteNum;

	int[] intList = new int[]{1,0,1,2};

	public static Vector2 s_heroVec;

	[HideInInspector]
	public int stateNumber;
    
	bool isHited;

	Sprite[] charaImageList;

    float speed = 6;

	void Awake(){
		charaImageList = Resources.LoadAll<Sprite> ("Hero/hero");
	}

	public void Init(){
		
		sp = transform.FindChild ("HeroImage").GetComponent<SpriteRenderer> ();

		s_heroVec = transform.position;

		s_clickVec = transform.position;

		isHited = true;

        nextPointObject = Instantiate(nextPointPrefab);
        nextPointObject.SetActive(false);
        DontDestroyOnLoad(nextPointObject);
		
	}

    public void MoveSpeedInit(float getSpeed)
    {
        // Example: getSpeed 90 gives 9 + 5 = 14. The result caps at 18, which is reached at
        // getSpeed 162.
        float updateSpeed = 9 + (getSpeed / 18f);
        speed = Mathf.Min(updateSpeed, 18);
    }

    void FixedUpdate(){
		if (!isHited && !CommonCanvas.isSomeThingPanelOpen) {
			// speed/100 is the distance moved per physics step; for example, 6 gives 0.06 units.
			transform.position = Vector2.MoveTowards (transform.position, new Vector2 (vec.x, vec.y), speed/100f);
			// The marker hides within 0.3 units of the target, while walking continues to the
			// target itself.
			if(Vector2.Distance(transform.position, vec) < 0.3f){
                nextPointObject.SetActive(false);
			}
		}
		else{
            if (nextPointObject != null)
            {
				nextPointObject.SetActive(false);
			}
		}
	}

	void LateUpdate(){

		// Refreshed every frame, whether or not the button is held.
		s_heroVec = transform.position;
		//クリックしていて
		if (Input.GetMouseButton (0) && !CommonCanvas.isSomeThingPanelOpen) {
			vec = (Vector2)Camera.main.ScreenToWorldPoint(Input.mousePosition);
			s_clickVec = vec;
			nextPointObject.transform.position = vec;
            nextPointObject.SetActive(true);
			float degree = GetAim(transform.position, vec);

			if(degree < -45 && degree > -135){
				stateNumber = 0;
			}
			else if(degree <= -135 || degree >= 135){
				stateNumber = 3;
			}
			else if(degree > 45 && degree < 135){
				stateNumber = 9;
			}
			else if(degree <= 45 && degree >= -45){
				stateNumber = 6;
			}

			// Holding the button re-targets every frame, so the hero follows a dragged pointer.
			isHited = false;
		}
	}

	public void MoveStop()
    {
        stateNumber = 0;
		isHited = true;
	}

	/// <summary>
	/// Stops movement but keeps the facing, unlike MoveStop, which also resets stateNumber to 0.
	/// </summary>
	public void MoveStopOnly(){
		isHited = true;
	}

    public void WaitHero()
    {
        StartCoroutine("WaitHeroCol");

    }

	/// <summary>
	/// After 0.2 s, stops the hero and clears the panel flag so input works again.
	/// </summary>
	IEnumerator WaitHeroCol(){
		
		yield return new WaitForSeconds(0.2f);
		isHited = true;
        CommonCanvas.isSomeThingPanelOpen = false;

    }

	

	/// <summary>
	/// Any collision stops the walk; the player must press again to move on.
	/// </summary>
	void OnCollisionEnter2D(Collision2D col){
		isHited = true;
	}

	public bool GetHitStatus(){
		return isHited;
	}

	public float GetAim(Vector2 p1, Vector2 p2)
	{
		float dx = p2.x - p1.x;
		float dy = p2.y - p1.y;
		float rad = Mathf.Atan2(dy, dx); // ラジアンを算出
		return rad * Mathf.Rad2Deg;      // 度に換算して返す
	}

	public void Changer(){
		sp.sprite = charaImageList [intList [spriteNum] + stateNumber];
		if (spriteNum < 3) {
			spriteNum++;
		} else {
			spriteNum = 0;
		}
		
	}
}
