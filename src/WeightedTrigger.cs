/*
 * Pressure plate that opens TargetDoors once the weight on it reaches 1 and closes them again
 * later. The player adds 0.5 on entry and anything else adds 1, with the same amounts removed on
 * exit. FixedUpdate runs a state machine in which GOINGDOWN and GOINGUP act for a single step and
 * then settle into DOWN or UP.
 */
using UnityEngine;

public class WeightedTrigger : MonoBehaviour
{
	[SerializeField]
	public enum TriggerState
	{
		GOINGUP = 0,
		UP = 1,
		GOINGDOWN = 2,
		DOWN = 3,
		HALFDOWN = 4
	}

	private float _weight;
	private Transform _art;
	private SpriteRenderer _artFill;
 	private TriggerState state = TriggerState.UP;
	private float _timer;

	public Door[] TargetDoors;
	public float ResetTime;
	public bool Toggle;

	void Start()
	{
		_art = transform.GetChild(0);
		_artFill = _art.GetChild(0).GetComponent<SpriteRenderer>();
	}

	private void OpenDoors()
	{
		foreach(Door d in TargetDoors)
		{
			d.DoorOpen();
		}

	}

	private void CloseDoors()
	{
		foreach(Door d in TargetDoors)
		{
			d.DoorClose();
		}
	}

	void FixedUpdate()
	{
		switch(state)
		{
		case (TriggerState.GOINGDOWN):
			SoundMgr.Instance.PlaySFX(SoundID.ClickDown);
			state = TriggerState.DOWN;
			OpenDoors();
			_timer = Time.time;
			_art.localScale = new Vector3(1, .75f, 1);
			break;

		case (TriggerState.DOWN):
			// A full load keeps resetting the timer, so ResetTime counts from when the weight
			// drops below 1. Without Toggle the doors close ResetTime seconds later; with Toggle
			// the plate rises only once the first target door reports CLOSED.
			if(_weight >= 1)
			{
				_timer = Time.time;
			}

			//After timer, time to close back up, no parts on switch
			if(Time.time > _timer+ResetTime && Toggle == false && _weight < 1)
			{
			state = TriggerState.GOINGUP;
			}
			//Switch stays open until toggled back closed, mechanical parts on switch
			else if(Toggle && _weight < 1 && TargetDoors[0].GetState() == Door.DoorState.CLOSED)
			{
			state = TriggerState.GOINGUP;				
			}
			_artFill.color = Color.green;
			break;

		case (TriggerState.GOINGUP):
			SoundMgr.Instance.PlaySFX(SoundID.ClickUp);
			state = TriggerState.UP;
			CloseDoors();
			break;

		case (TriggerState.UP):
			if(_weight >= 1)
			{
				state = TriggerState.GOINGDOWN;
			}
			else if(_weight > 0)
			{
				// For example, the player alone weighs 0.5, which holds the plate half down
				// without opening the doors; one more object brings the weight to 1.5 and opens
				// them.
				SoundMgr.Instance.PlaySFX(SoundID.Lock);
				state = TriggerState.HALFDOWN;
			}
			else
			{
				_art.localScale = new Vector3(1,1, 1);
			}
			_artFill.color = Color.red;
			break;

		case (TriggerState.HALFDOWN):
			_art.localScale = new Vector3(1, .75f, 1);
			if(_weight >= 1)
			{
				state = TriggerState.GOINGDOWN;
			}
			else if(_weight == 0)
			{
				state = TriggerState.GOINGUP;
			}
			_artFill.color = Color.yellow;
			break;
		}
	}

	void OnTriggerEnter2D(Collider2D c)
	{
		if(c.gameObject.tag == "TagPlayer")
		{
			_weight += .5f;
		}
		else
		{
			_weight += 1;
		}
	}

	void OnTriggerExit2D(Collider2D c)
	{
		if(c.gameObject.tag == "TagPlayer")
		{
			_weight -= .5f;
		}
		else
		{
			_weight -= 1;
		}
	}
}
