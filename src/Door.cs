/*
 * Animates a door between closed and opened by shrinking its vertical scale to a tenth and back,
 * driven each frame by Update. DoorOpen and DoorClose only set a moving state and swap the looping
 * sounds. UpdateState then advances a shared 0-to-1 progress value and snaps to the end state once
 * the scale is within 0.01 of its target. Reversing mid-move carries on from the current progress
 * rather than restarting.
 */
using UnityEngine;

public class Door : MonoBehaviour 
{
	[System.Serializable]
	public enum DoorState
	{
		OPENED,
		CLOSING,
		CLOSED,
		OPENING
	}

    private Vector3 _scaleOpened = new Vector3(1, 0.1f, 1);
	private Vector3 _scaleClosed = new Vector3(1, 1, 1);

    public Door.DoorState _state = DoorState.CLOSED;

    public float TransitionTime = 1.0f;
    private float _transitionRate = 0;
    private float _distance = 0.0f;

    void Start()
    {
        // A zero or negative TransitionTime gives a rate of 0, so the progress value never
        // changes.
        if (TransitionTime <= 0.0f)
        {
            _transitionRate = 0;
        } 
        else
        {
            // Example: a TransitionTime of 2 gives a rate of 0.5, so a full open takes about two
            // seconds.
            _transitionRate = 1.0f/TransitionTime;
        }

        _distance = 0;

    }

    public Door.DoorState GetState()
    {
        return _state;
    }

    public void DoorOpen()
    {
        if (_state != Door.DoorState.OPENED)
        {
            _state = Door.DoorState.OPENING;

            SoundMgr.Instance.PlaySFXLoop(SoundID.DoorOpen);
            SoundMgr.Instance.StopSFXLoop(SoundID.DoorClose);
        }
    }

    public void DoorClose()
    {
        if (_state != Door.DoorState.CLOSED)
        {
            _state = Door.DoorState.CLOSING;

            SoundMgr.Instance.StopSFXLoop(SoundID.DoorOpen);
            SoundMgr.Instance.PlaySFXLoop(SoundID.DoorClose);
        }
    }

	void UpdateState()
	{
		if (_state == Door.DoorState.OPENING)
		{
            _distance += _transitionRate * Time.deltaTime;

            Vector3 pos = Vector3.Lerp(_scaleClosed, _scaleOpened, _distance);

            // Vector3.Lerp clamps progress to 0..1, so progress past 1 still yields y 0.1 and the
            // snap fires.
            if (pos.y <= _scaleOpened.y+0.01f)
            {
                _distance = 1.0f;
                pos.y = _scaleOpened.y;
                _state = Door.DoorState.OPENED;

                SoundMgr.Instance.StopSFXLoop(SoundID.DoorOpen);
                SoundMgr.Instance.StopSFXLoop(SoundID.DoorClose);
            }

            transform.localScale = pos;
		} else if (_state == Door.DoorState.CLOSING)
		{
			_distance -= _transitionRate*Time.deltaTime;

			Vector3 pos = Vector3.Lerp(_scaleClosed, _scaleOpened, _distance);

			if ( pos.y >= _scaleClosed.y-0.01f)
			{
				_distance = 0.0f;
				pos.y = _scaleClosed.y;
				_state = Door.DoorState.CLOSED;

                SoundMgr.Instance.StopSFXLoop(SoundID.DoorOpen);
                SoundMgr.Instance.StopSFXLoop(SoundID.DoorClose);
            }

			transform.localScale = pos;
		}
	}

	// Update is called once per frame
	void Update ()
	{
		UpdateState();
	}
}
