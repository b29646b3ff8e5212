/*
 * Holds static input flags that any script can read. They are set by keyboard polling in Update
 * and by public methods for on-screen buttons. Direction flags stay set until released, ButtonDown
 * is cleared in LateUpdate, and Jump is worked out again on every Update.
 */
using UnityEngine;

public class GatherInput : MonoBehaviour {

    public static bool LeftDown
    {
        get;
        private set;
    }

    public static bool RightDown
    {
        get;
        private set;
    }

    public static bool ButtonDown
    {
        get;
        private set;
    }

    public static bool Jump
    {
        get;
        private set;
    }

    public void Button()
    {
        SoundMgr.Instance.PlaySFX(SoundID.Button);

        ButtonDown = true;
    }

    /// <summary>
    /// Clearing after the Update pass lets scripts polling in Update see a press, without it
    /// carrying into the next frame.
    /// </summary>
    void LateUpdate ()
    {
        ButtonDown = false;
    }

	// Update is called once per frame
	void Update () 
    {
        // A flag is cleared only on a key-up event, so a flag set through Left or Right stays set
        // until LeftRelease or RightRelease, whatever the keyboard does.
        if ( Input.GetKey(KeyCode.LeftArrow) )
        {
            LeftDown = true;
        } else if ( Input.GetKeyUp(KeyCode.LeftArrow ))
        {
            LeftDown = false;
        }

        if (Input.GetKey(KeyCode.A))
        {
            LeftDown = true;
        } else if ( Input.GetKeyUp(KeyCode.A))
        {
            LeftDown = false;
        }

        if ( Input.GetKey(KeyCode.RightArrow))
        {
            RightDown = true;
        } else if ( Input.GetKeyUp(KeyCode.RightArrow))
        {
            RightDown = false;
        }

        if ( Input.GetKey(KeyCode.D))
        {
            RightDown = true;
        } else if ( Input.GetKeyUp(KeyCode.D))
        {
            RightDown = false;
        }

        if (Input.GetKeyDown(KeyCode.Space))
        {
            ButtonDown = true;
        }

        Jump = false;
        if ( Input.GetKey(KeyCode.UpArrow) || Input.GetKey(KeyCode.W))
        {
            Jump = true;
        }

        // Holding both directions also counts as a jump, so input through Left and Right alone can
        // jump.
        if (LeftDown && RightDown)
        {
            Jump = true;
        }
	
	}

    public void Left()
    {
        LeftDown = true;
    }

    public void Right()
    {
        RightDown = true;
    }

    public void LeftRelease()
    {
        LeftDown = false;
    }

    public void RightRelease()
    {
        RightDown = false;
    }
}
