/*
 * Shows a full-screen image with two text lines that fade in from black. The first starts at once
 * and the second from 1.5 s, when a left click also loads the next scene. A prompt blinks from 4
 * s. Update sets the flags and shades that OnGUI draws with.
 */
using UnityEngine;


public class Primer : MonoBehaviour {
    public Texture2D[] images;
    public GUIStyle style;
    public string text1;
    public string text2;

	public Vector2 text2Offset = Vector2.zero;

    float colour1;
    float colour2;
    float textFadeSpeed = 0.5f;
    float startTime;

    bool showline;
    bool showPrompt;

    void Start() {
        startTime = Time.time;
    }
	// Update is called once per frame
	void Update () {
        if(Time.time > startTime + 1.5f) {
            showline = true;
        }

        if(Time.time > startTime + 4) {
            showPrompt = true;
        }
		// Easing by a share of the gap each frame, the shade nears 1 but never reaches it.
		colour1 = Mathf.Lerp(colour1, 1, textFadeSpeed * Time.deltaTime);

        if(showline == true) {
			colour2 = Mathf.Lerp(colour2, 1, textFadeSpeed*Time.deltaTime);

			if(Input.GetKeyDown(KeyCode.Mouse0)){
                nextLevel();
            }
        }
	}

    void nextLevel() {
        // From the last scene in the build, this wraps to scene 0.
        if(Application.loadedLevel < Application.levelCount - 1) {
            Application.LoadLevel(Application.loadedLevel + 1);
        }
        else {
            Application.LoadLevel(0);
        }
    }

	void  OnGUI (){
		GUI.DrawTexture(new Rect (0 , 0 , Screen.width , Screen.height),images[0],ScaleMode.StretchToFill);
		
		style.normal.textColor = new Color(colour1 , colour1 ,colour1);
		// Cleared each frame because text2's offset, set below, would otherwise carry over to the
		// first line.
		style.contentOffset = new Vector2(0 , 0);

		if(showPrompt && Time.time % 1.5f > 0.6f) {
            style.fontSize = Mathf.RoundToInt(Screen.width / 33.6f);
            GUI.Label(new Rect((Screen.width / 3.2f), (Screen.height / 2.3f), Screen.width / 1, Screen.height / 1), "Click to continue...", style);
        }
		

		style.fontSize = Mathf.RoundToInt(Screen.height/8.5f);
		GUI.Label(new Rect((Screen.width/13.8f),Screen.height/-4.12f,Screen.width/1.1f,Screen.height/1),text1,style);
		

		if(showline == true) {
			style.normal.textColor = new Color(colour2 , colour2 ,colour2);
			style.contentOffset = text2Offset;
            GUI.Label(new Rect((Screen.width/4.2f),Screen.height/3.88f,Screen.width/1.29f,Screen.height/1),text2,style);
		}
	}
}
