/*
 * Contains one Lever and hands Start, Update and OnGUI directly to it.
 */
using UnityEngine;

[System.Serializable]
public class Lifter
{
    public Lever Lever;

    public void Start()
    {
        Lever.Start();
    }
	
	public void Update()
	{
        Lever.Update();
	}
	
	public void OnGUI()
	{
        Lever.OnGUI();
	}
}
