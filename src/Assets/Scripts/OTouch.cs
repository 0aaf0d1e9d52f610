/*
 * Pairs a touch with its position flipped to GUI coordinates, where y grows downward, so it can be
 * tested against GUI rectangles.
 */
using UnityEngine;

public class OTouch
{
    public Touch Touch { get; private set; }
    public Vector2 GUIPosition { get; private set; }
    public Vector2 GUIPositionDelta { get; private set; }

    public OTouch(Touch touch)
    {
        Touch = touch;
        GUIPosition = new Vector2(touch.position.x, Screen.height - touch.position.y);
        GUIPositionDelta = new Vector2(touch.position.x, Screen.height - touch.position.y);
    }
}
