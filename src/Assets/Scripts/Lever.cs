/*
 * On-screen horizontal slider. A touch that begins inside Rectangle claims the lever by finger id,
 * dragging that finger sets Amount from -1 to 1, and lifting it recenters the knob and zeroes
 * Amount. Start must run after Rectangle is set.
 */
using UnityEngine;

[System.Serializable]
public class Lever
{
    public Texture2D TextureBg;
    public Texture2D TextureLever;

    public float Amount { get; private set; }

    public Rect Rectangle { get; set; }

    private Vector2 mPivot;
    private float mInputAngle;

    private Rect mLeverRectangle;

    /// <summary>
    /// -1 means no finger owns the lever; it is reset whenever there are no touches at all.
    /// </summary>
    private int fingerId = -1;

    public void Start()
    {
        mPivot = Rectangle.center;
        mLeverRectangle.width = Rectangle.width * 0.2f;
        mLeverRectangle.height = Rectangle.width * 0.2f;
        mLeverRectangle.center = Rectangle.center;
    }
    
    public void Update()
    {
        if (InputManager.OTouchCount == 0)
        {
            fingerId = -1;
            return;
        }
        foreach (var oTouch in InputManager.OTouches)
        {
            if (oTouch.Touch.phase == TouchPhase.Began)
            {
                if (Rectangle.Contains(oTouch.GUIPosition))
                {
                    fingerId = oTouch.Touch.fingerId;
                }
            }
            else if (oTouch.Touch.fingerId == fingerId 
                && (oTouch.Touch.phase == TouchPhase.Moved || oTouch.Touch.phase == TouchPhase.Stationary))
            {
                // Full deflection is 40 percent of the width on each side. With width 200 and
                // pivot x 500, a touch at 540 gives 0.5, and one at 700 is clamped to 1.
                float offset = Mathf.Clamp(oTouch.GUIPosition.x, mPivot.x - (Rectangle.width * 0.4f), mPivot.x + (Rectangle.width * 0.4f));				
                Amount = Mathf.Clamp((offset - mPivot.x) / (Rectangle.width * 0.4f), -1.0f, 1.0f);
                if (Mathf.Abs(Amount) < 0.001f)
                {
                    Amount = 0.0f;
                }

                mLeverRectangle = new Rect(offset - mLeverRectangle.width * 0.5f, mLeverRectangle.yMin, mLeverRectangle.width, mLeverRectangle.height);               
            }
            else if (oTouch.Touch.fingerId == fingerId && (oTouch.Touch.phase == TouchPhase.Ended || oTouch.Touch.phase == TouchPhase.Canceled))
            {
                mLeverRectangle.center = Rectangle.center;
                Amount = 0.0f;
            }
        }
    }
	
	public void OnGUI()
	{
        GUI.DrawTexture(Rectangle, TextureBg);

        GUI.DrawTexture(mLeverRectangle, TextureLever);
	}
}
