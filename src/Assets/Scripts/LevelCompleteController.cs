/*
 * When P_Crate collides here, stores 1 under the key of the current level index plus one and tells
 * the pause menu's UIHandler the level is complete.
 */
using UnityEngine;

public class LevelCompleteController : MonoBehaviour
{
	public GameObject PauseMenu;
	
	void OnCollisionEnter(Collision collision)
	{
        if (collision.gameObject.name == "P_Crate")
		{
            string level = (Application.loadedLevel + 1).ToString();
            Debug.Log(level);
            PlayerPrefs.SetInt(level, 1);
	        PlayerPrefs.Save();
			UIHandler uiHandler = PauseMenu.GetComponent<UIHandler>();
			uiHandler.OnLevelComplete();
		}
	}

}
