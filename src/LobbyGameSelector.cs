/*
 * Arranges LobbyGameItem_old tiles on a carousel by angle and spins it from touch input. A quick
 * release starts a decaying fling in Update, while any other release lets OnEndDrag pick an item,
 * which Update then eases to 180 degrees. Every move goes through SetDeltaPositions.
 */
using System.Collections.Generic;
using UnityEngine;

public class LobbyGameSelector : MonoBehaviour
{
	public static LobbyGameSelector instance;
	
	[SerializeField]
	public AnimationCurve rotationCurve = new AnimationCurve();
	public AnimationCurve deptCurve = new AnimationCurve();
	public AnimationCurve posCurve = new AnimationCurve();
	
	public float width = 600;
	public List<LobbyGameItem_old> itemsList = new List<LobbyGameItem_old>();
	
	
	public float z = 1200.0f;
	public float r = 1200.0f;
	public float r_coeff = 2.0f;
	private Vector2 deltaScroll  = Vector2.zero;
	
	private List<LobbyGameItem_old> bkpItemsList;
	private int minIndex;
	private int maxIndex;
	private float x;
	
	private bool autoScroll;
	private bool speedScroll;
	private float targetDelta;
	private float timeScroll;
	private float speed;
	
	void Awake()
	{
		bkpItemsList = itemsList;
		instance = this;
	}
	
	void Start () 
	{
		SetItemsPositions();
		
		if (Game.current.currentGame != null)
		{
			LobbyGameItem_old item = itemsList.Find(i => i.game_id == Game.current.currentGame.game_id);
			// An item at 108 gets delta -72 and ends at 180.
			if (item != null) SetDeltaPositions(item.currentAngle - 180);
		}
	}
	
	public void SetItemsPositions()
	{
		// Items are spread evenly downward from 180. With 5 items the step is 72, giving 180, 108,
		// 36, -36 and -108.
		float da = 360.0f/itemsList.Count;
		float angle = 180;
		foreach (LobbyGameItem_old item in itemsList)
		{
			item.currentAngle = angle;
			item.UpdateItemPosition(x, z, r, r_coeff);
			item.SetScale();
			angle -= da;
		}
		SetDeltaPositions(0);
	}

	public void InitItems(List<GameInfo> gameInfoList, int initPosition)
	{
		foreach (LobbyGameItem_old item in itemsList)
		{
			if (item.game_id == 0) continue;

			GameInfo info = gameInfoList.Find(g => g.id == item.game_id);

			item.Init(info);
		}
		
		SetDeltaPositions(0);
	}
	
	public void OnDrag(Vector2 v)
	{
		deltaScroll += v;
		// A 50-unit drag turns every item by 5 degrees.
		SetDeltaPositions(v.x / 10f);
	}
	
	public void OnPress(bool pressed)
	{
		if (pressed)
		{
			speedScroll = false;
			deltaScroll = Vector2.zero;
			timeScroll = Time.time;
		}
		else
		{
			float time = Time.time - timeScroll;
			// A release within 0.4 s after more than 200 units counts as a fling. For example, 300
			// units in 0.3 s gives a speed of 100.
			if (time < 0.4f && Mathf.Abs(deltaScroll.x) > 200)
			{
				speed = deltaScroll.x/time;
				speed /= 10f;
				speedScroll = true;
			}
			else
			{
				OnEndDrag();
			}
		}
		
	}
	
	void Update()
	{
		if (speedScroll)
		{
			SetDeltaPositions(Time.deltaTime * speed);
			speed *= 0.96f;
			if (Mathf.Abs(speed) < 20f)
			{
				speedScroll = false;
				autoScroll = true;
				OnEndDrag();
			}
		}

		if (autoScroll)
		{
			float lastDelta = targetDelta;
			// Shifting every item by the same step as targetDelta brings the chosen item to 180.
			targetDelta = Mathf.MoveTowardsAngle(targetDelta, 180, Time.deltaTime * 30f);
			SetDeltaPositions((lastDelta - targetDelta));
			if (lastDelta == targetDelta)
			{
				autoScroll = false;
			}
		}
	}

	public static float GetRotation(float pos)
	{
		return instance.rotationCurve.Evaluate(pos);
	}
	
	public static Vector3 GetPosition(float pos)
	{
		float d = instance.deptCurve.Evaluate(pos);
		Vector3 p = Vector3.zero;
		p.x = instance.posCurve.Evaluate(pos);
		p.z = d;
		return p;
	}
	
	public void SetDeltaPositions(float delta)
	{
		itemsList.Sort(delegate(LobbyGameItem_old item1, LobbyGameItem_old item2) 
		{
			// The sort uses positions from before this update, farthest z first, so nearer items
			// get higher ordering values.
			return item2.transform.localPosition.z.CompareTo(item1.transform.localPosition.z); 
		});
		int ordering = -60;
		foreach (LobbyGameItem_old item in itemsList)		
		{
			item.currentAngle -= delta;
			item.UpdateItemPosition(x, z, r, r_coeff);
			item.SetItemOrdering(ordering);
			ordering += 2;
		}
	}
	
	public void OnEndDrag()
	{
		float dir = deltaScroll.x > 0 ? -1 : 1;
		LobbyGameItem_old selItem = itemsList[0];
		float minValue = 180;
		foreach (LobbyGameItem_old item in itemsList)
		{
			// A drag under 100 units picks the item nearest ±180. Otherwise, a leftward or zero
			// drag picks the largest positive angle and a rightward drag the most negative one,
			// with itemsList[0] as the fallback.
			if (Mathf.Abs(deltaScroll.x) < 100)
			{
				if ( (180 - Mathf.Abs(item.currentAngle)) < minValue)
				{
					minValue = 180 - Mathf.Abs(item.currentAngle);
					selItem = item;
				}
			}
			else if (dir > 0 && (180 - item.currentAngle) < minValue)
			{
				minValue = 180 - item.currentAngle;
				selItem = item;
			}
			else if (dir < 0 && (180 - item.currentAngle) > minValue)
			{
				minValue = 180 - item.currentAngle;
				selItem = item;
			}
			
		}
		
		targetDelta = selItem.currentAngle;
		autoScroll = true;
	}
}
