/*
 * Catches a crate on contact and carries it at ContactPoint while in Snap. Tapping the top-right
 * button toggles to Release, and the next Update makes the crate non-kinematic and lets it go.
 */
using UnityEngine;

public class HookController : MonoBehaviour {
	
	public Texture TextureRelease;
	public Texture TextureSnap;
	public Transform ContactPoint;
	public GameObject SnappedObject;
	
	public HookState State { get; private set;}
	
	private Rect mRectangle {get; set;}

	// Use this for initialization
	void Start () {
		State = HookState.Snap;
		// Square button one fifth of the screen width wide, flush with the top-right corner.
		mRectangle = new Rect(Screen.width - (Screen.width * 0.2f), 0, Screen.width * 0.2f, Screen.width * 0.2f);
	}
	
	// Update is called once per frame
	void Update () {
        if (SnappedObject != null)
        {
            if (State == HookState.Snap)
            {
                SnappedObject.transform.position = ContactPoint.position;
                SnappedObject.transform.rotation = ContactPoint.rotation;
            }
            else
            {
                SnappedObject.rigidbody.isKinematic = false;
                SnappedObject = null;
            }
        }


        if (InputManager.OTouchCount > 0)
        {
            foreach (OTouch oTouch in InputManager.OTouches)
            {
                if (oTouch.Touch.phase == TouchPhase.Began)
                {
                    if (mRectangle.Contains(oTouch.GUIPosition))
                    {
                        switchState();
                    }
                }
            }
        }
	}
	
	void OnCollisionEnter(Collision collision)
	{
		// Only an object named exactly P_Crate is caught. It is caught even in Release state and
		// then dropped again on the next Update.
		if (collision.gameObject.name == "P_Crate")
		{
			SnappedObject = collision.gameObject;
			SnappedObject.rigidbody.isKinematic = true;
		}		
	}
	
	void OnGUI()
	{
		if (State == HookState.Release)
		{
			GUI.DrawTexture(mRectangle, TextureRelease);
		}
		else
		{
			GUI.DrawTexture(mRectangle, TextureSnap);
		}
	}
	
	private void switchState()
	{
		if (State == HookState.Snap)
		{
			State = HookState.Release;
		}
		else
		{
			State = HookState.Snap;
		}
	}
}
