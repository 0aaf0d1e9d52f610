/*
 * Implements a hold-to-press pedal button that reports a throttle of 1 while pressed and 0
 * otherwise. A touch beginning inside Rectangle activates it and records that touch's finger. The
 * pedal releases when that same finger ends or is cancelled, or when no touches remain.
 */
using System;
using UnityEngine;

public enum GUIPedalState {
	Active,
	Steady,
}

[Serializable]
public class Pedal {
	
	public Texture2D TextureActive;
	public Texture2D TextureSteady;
	
	private GUIPedalState mState;
	private OTouch mTouch;
	
	public Pedal() {}


	
	public Rect Rectangle { get; set; }
	/// <summary>
	/// Binary, not analog: pressing anywhere inside the rectangle gives full throttle.
	/// </summary>
	public float Throttle { get { return mState == GUIPedalState.Active ? 1.0f : 0.0f; } }

	
	
	public void Start() {
		this.mState = GUIPedalState.Steady;
	}

	public void Update() {
		// Clearing on zero touches also covers any ended touch that was never seen.
		if ( InputManager.OTouchCount == 0 ) {
			mState = GUIPedalState.Steady;
			return;
		}
		
		foreach ( var oTouch in InputManager.OTouches ) {
			if ( oTouch.Touch.phase == TouchPhase.Began ) {
				if ( Rectangle.Contains(oTouch.GUIPosition) ) {
					mState = GUIPedalState.Active;
					// Only the finger id of this touch is compared later, to match its release.
					mTouch = oTouch;
				}
			} else if ( mState == GUIPedalState.Active && oTouch.Touch.fingerId == mTouch.Touch.fingerId && ( oTouch.Touch.phase == TouchPhase.Canceled || oTouch.Touch.phase == TouchPhase.Ended ) ) {
				mState = GUIPedalState.Steady;
			}
		}
	}
	
	public void OnGUI() {
		if ( mState == GUIPedalState.Active ) {
			GUI.DrawTexture(Rectangle, TextureActive);
		} else if ( mState == GUIPedalState.Steady ) {
			GUI.DrawTexture(Rectangle, TextureSteady);
		}
	}

}
