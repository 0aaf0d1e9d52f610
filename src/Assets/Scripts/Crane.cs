/*
 * Groups the four lever-driven crane parts and forwards Start, Update and OnGUI to each in a fixed
 * order. While Enabled is false the parts neither read input nor draw, but Start still runs.
 */
using UnityEngine;

[System.Serializable]
public class Crane
{
    public Rotator Rotator;
    public Extender Extender;
    public Lifter Lifter;
    public Roller Roller;

    public bool Enabled;

    public void Start()
    {
        Rotator.Start();
        Extender.Start();
        Lifter.Start();
        Roller.Start();
    }

    public void Update()
    {
        if (!Enabled)
        {
            return;
        }
        Rotator.Update();
        Extender.Update();
        Lifter.Update();
        Roller.Update();
    }

    public void OnGUI()
    {
        if (!Enabled)
        {
            return;
        }
        Rotator.OnGUI();
        Extender.OnGUI();
        Lifter.OnGUI();
        Roller.OnGUI();
    }

}
