/*
 * Refreshes the shared touch snapshot in InputManager once per frame.
 */
using UnityEngine;


public class GlobalController : MonoBehaviour
{
   
    void Update()
    {
        InputManager.Update();
    }
}
