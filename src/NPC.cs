/*
 * Town NPC shown only while the saved event rank is at least tojyoEventRank and below
 * sayonaraEventRank. Each Update checks whether the last click is within 0.4 of the NPC while the
 * hero stands within 0.7. If so, it consumes the click, picks a facing from the hero's direction
 * and calls HitedHero, which subclasses override. Changer steps a four-frame cycle through the
 * loaded sprite sheet.
 */
using UnityEngine;

public class NPC : MonoBehaviour {

	const float TOUCH_HANI = 0.4f;
	const float HERO_HANI = 0.7f;

	public int tojyoEventRank;
    public int sayonaraEventRank = 99;  //基本的にはプレイされない

    [HideInInspector]
	public Sprite[] charaImageList = new Sprite[12];
	
	public string npcImageName;
	public int defaultStateNumber;
	
	[Multiline]
	public string[] talkList;
	bool isHitedHero;
	bool isTalking;
	SpriteRenderer sp;
	int spriteNum;
	int stateNumber;

	/// <summary>
	/// Frame offsets cycled by Changer and added to stateNumber, the base index for a facing (0, 3,
	/// 6 or 9); for example, facing 3 with offset 1 gives sprite 4.
	/// </summary>
	int[] intList = new int[]{1,0,1,2};

	public void Awake(){
        if(tojyoEventRank > SaveData.Instance.eventRank)
        {
            this.gameObject.SetActive(false);
        }

        if (sayonaraEventRank <= SaveData.Instance.eventRank)
        {
            this.gameObject.SetActive(false);
        }

        sp = transform.FindChild("NPCImage").GetComponent<SpriteRenderer>();
		if(npcImageName == string.Empty){
			npcImageName = "000";
		}

		// Changer reaches index 9 + 2 = 11, so the loaded sheet must hold twelve sprites.
		charaImageList = Resources.LoadAll<Sprite> ("NPC/"+ npcImageName);

		Init ();
	}

	public void Update()
    {
        if (Vector2.Distance(transform.position, TouchPoint.s_clickVec) < TOUCH_HANI && Vector2.Distance(transform.position, TouchPoint.s_heroVec) < HERO_HANI)
        {
            isHitedHero = true;
            isTalking = true;
		}
		else
        {
			isHitedHero = false;
		}

		if (isHitedHero && isTalking) {
			
			// Moving the stored click far away stops the next frame from talking again until the
			// player clicks near the NPC anew.
			TouchPoint.s_clickVec = new Vector2(100f, 100f);

			isTalking = false;
			// Angle from NPC to hero in degrees, from -180 to 180. A hero straight below gives -90
			// and state 0; straight above gives 90 and state 9.
			float degree = GetAim(transform.position, TouchPoint.s_heroVec);
			if (degree < -45 && degree > -135)
            {
				stateNumber = 0;
			}
			else if(degree <= -135 || degree >= 135)
            {
				stateNumber = 3;
			}
			else if(degree > 45 && degree < 135)
            {
				stateNumber = 9;
			}
			else if(degree <= 45 && degree >= -45)
            {
				stateNumber = 6;
			}
            


            HitedHero();
        }
	}

    void Init(){
		stateNumber = defaultStateNumber;
	}

	public virtual void HitedHero(){
		CommonCanvas.s_commonCanvas.textBox.GetText(talkList);
	}

	public float GetAim(Vector2 p1, Vector2 p2)
	{
		float dx = p2.x - p1.x;
		float dy = p2.y - p1.y;
		float rad = Mathf.Atan2(dy, dx); // ラジアンを算出
		return rad * Mathf.Rad2Deg;      // 度に換算して返す
	}

    public void Changer()
    {
        sp.sprite = charaImageList[intList[spriteNum] + stateNumber];
        if (spriteNum < 3)
        {
            spriteNum++;
        }
        else
        {
            spriteNum = 0;
        }

    }

}
