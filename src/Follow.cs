/*
 * Pins a UI element over a world transform each frame, and destroys itself once the target is
 * gone.
 */
using UnityEngine;

public class Follow : MonoBehaviour 
{
    public Transform target;
    public Vector3 offset;
    private Transform mTrans;
    private Vector3 mPos;

    void Start()
    {
        if (target == null)
        {
            Destroy(gameObject);
            return;
        }

        mTrans = transform;
    }

	// Update is called once per frame
	void LateUpdate () 
    {
        if (target == null)
        {
            Destroy(gameObject);
            return;
        }

        mPos = Game.Instance.Camera3D.WorldToViewportPoint(target.position);
        // Viewport coordinates are mapped to a 1024 by 768 space centred on zero: 0.5 maps to 0,
        // and 1 maps to 512.
        mPos.x = mPos.x * 1024 - 512;
        mPos.y = mPos.y * 768 - 384;

        mTrans.localPosition = mPos + offset;
    }
}
