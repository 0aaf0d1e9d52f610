/*
 * Each frame converts the raw touches into OTouch objects that levers and buttons read. It also
 * sends OnMouseDown to whatever the main camera's ray hits under each new touch.
 */
using UnityEngine;

public static class InputManager
{
    public static OTouch[] OTouches;
    public static int OTouchCount;
	
	public static void Update()
	{		
        OTouchCount = Input.touchCount;
        if (OTouchCount > 0)
        {
            OTouches = new OTouch[Input.touchCount];
        }
        for (int i = 0; i < OTouchCount; ++i)
        {
            OTouches[i] = new OTouch(Input.touches[i]);
        }
		
		RaycastHit hit = new RaycastHit();
		
		for (int i = 0; i < Input.touchCount;++i)
		{
			Touch t = Input.GetTouch(i);
			if (t.phase.Equals(TouchPhase.Began))
			{			
				Ray ray = Camera.main.ScreenPointToRay(t.position);
				if (Physics.Raycast(ray, out hit))
				{
					hit.transform.gameObject.SendMessage("OnMouseDown");
				}
			}
		}
	}
}
