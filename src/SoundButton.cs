/*
 * Every frame, tints this object's UI Image white or gray from the stored Sound preference.
 */
using UnityEngine;

public class SoundButton : MonoBehaviour {

	void Update () {

		switch(PlayerPrefs.GetInt("Sound"))
		{
			case g_Constants.ON:
				GetComponent<UnityEngine.UI.Image>().color = Color.white;
				break;
				
			case g_Constants.OFF:
				GetComponent<UnityEngine.UI.Image>().color = Color.gray;
				break;
		}
	}
}
