/*
 * Wraps one Lever and forwards Start, Update and OnGUI to it unchanged.
 */
using UnityEngine;

[System.Serializable]
public class Extender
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
