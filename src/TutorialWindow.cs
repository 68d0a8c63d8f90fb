using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Needs a "text" child Text and a "button" child, whose click is TutorialManager.TM.GotIt().
/// </summary>
public class TutorialWindow : MonoBehaviour {

	private Text text;
	private GameObject button;

	private void Awake(){
		text = transform.FindChild("text").GetComponent<Text>();
		button = transform.FindChild("button").gameObject;
	}

	public void SetTutWindow(string t, bool showButton, Vector3 anchor){
		text.text = t;
		button.SetActive(showButton);
		transform.localPosition = anchor;
	}
}
