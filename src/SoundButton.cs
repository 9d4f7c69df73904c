using UnityEngine;

public class SoundButton : MonoBehaviour {

	void Update () {

		switch(PlayerPrefs.GetInt("Sound"))
		{
			case 1:
				GetComponent<UnityEngine.UI.Image>().color = Color.white;
				break;
				
			case 0:
				GetComponent<UnityEngine.UI.Image>().color = Color.gray;
				break;
		}
	}
}
