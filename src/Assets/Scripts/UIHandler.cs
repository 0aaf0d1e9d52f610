/*
 * Pauses the game and draws the level-complete texture once OnLevelComplete is called; while it is
 * shown, a touch that begins inside the drawn rectangle unpauses the game and loads the next
 * level. Start fixes the rectangle over the middle of the screen, for example (200, 120, 400, 240)
 * on an 800 by 480 screen.
 */
using UnityEngine;

public class UIHandler : MonoBehaviour {
	
	public Texture TextureLevelComplete;
	
	private bool mLevelComplete;
	
	private Rect mRectangle {get; set;}

	// Use this for initialization
	void Start () {
		mRectangle = new Rect(Screen.width * 0.25f, Screen.height * 0.25f, Screen.width * 0.5f, Screen.height * 0.5f);
	}
	
	// Update is called once per frame
	void Update () {
		if (mLevelComplete && InputManager.OTouchCount > 0)
		{
			foreach (OTouch oTouch in InputManager.OTouches)
			{
				if (oTouch.Touch.phase == TouchPhase.Began && mRectangle.Contains(oTouch.GUIPosition))
				{
					mLevelComplete = false;
					Time.timeScale = 1f;
					Application.LoadLevel(Application.loadedLevel + 1);
					return;
				}
			}
		}
	}
	
	public void OnLevelComplete()
	{
		Time.timeScale = 0f;
		mLevelComplete = true;
	}
	
	void OnGUI()
	{
		if (mLevelComplete)
		{
			GUI.DrawTexture(mRectangle, TextureLevelComplete);
		}
	}
}
