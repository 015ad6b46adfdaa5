/*
 * Draws a title screen with a background, a red bracket easing sideways beside the title, a line
 * image, credit pages that change every four seconds and a blinking prompt. Update loads the next
 * scene 15 s after start, or at once on any key.
 */
using UnityEngine;


public class Logo : MonoBehaviour {
    public float tempA;

    public float tempB;




    public float tempC;




    public float tempD;




    public float tempE;




    public float tempF;




    public float tempG;




    public Texture2D[] logoImages;
    public GUIStyle style;


    float timer;
    /// <summary>
    /// Divisor for the bracket's x position: easing from 1.19 toward 0.97 moves it from about 0.84
    /// to 1.03 of the screen width.
    /// </summary>
    float bracketMove = 1.19f;
    float startTime;
 	
 	void Start(){
 	
		// Holds an absolute time, so a start at 2 s gives 17 and the prompt appears after 9.5 s.
		timer = Time.time + 15;
 		startTime = Time.time;
 	}
 		
 	void  OnGUI (){
		GUI.DrawTexture(new Rect (0 ,0 ,Screen.width , Screen.height),logoImages[0],ScaleMode.StretchToFill);
		
		
		
		
		
		// All labels share this style, so each sets the size it needs; the prompt sets no colour
		// and, from the second frame on, draws in the white left by the title.
		style.alignment = TextAnchor.MiddleCenter;
		// The prompt appears halfway between the start and the timer. Blinks: visible for 0.9 s
		// of every 1.5 s.
		if(Time.time > (startTime + timer)/2 && Time.time % 1.5f > 0.6f){
			style.fontSize = Mathf.RoundToInt(Screen.width/45f);
			GUI.Label(new Rect((Screen.width/3.2f),(Screen.height/2.3f),Screen.width /1,Screen.height/1),"Any key to continue...",style);
		}

		style.fontSize = Mathf.RoundToInt(Screen.height/6);
		style.normal.textColor = Color.red;
		GUI.Label(new Rect((Screen.width/bracketMove),(Screen.height/3 ),0,0) , "}",style);
		
		bracketMove = Mathf.Lerp(bracketMove,.97f,.6f * Time.deltaTime);
		
		
		style.normal.textColor = Color.white;
		GUI.Label(new Rect((Screen.width/2.29f),(Screen.height/3 ),0,0) , "{ Rogue Bracket",style);
		GUI.DrawTexture(new Rect(Screen.width/12.68f,Screen.height/2.66f,Screen.width/1.2f,Screen.height/100),logoImages[1],ScaleMode.StretchToFill);
		
		style.fontSize = Mathf.RoundToInt(Screen.height/15);
		style.alignment = TextAnchor.MiddleLeft;
		// At exactly 4 s or 8 s after start no page matches, and after 12 s none shows.
		if(Time.time < startTime+4){
			GUI.Label(new Rect(Screen.width/18,Screen.height/1.93f,1,1),"Alex Sample: Lead Programmer",style);
			GUI.Label(new Rect(Screen.width/18,Screen.height/1.57f,1,1),"Sam Example: Level + Assets Builder / Programmer",style);
			GUI.Label(new Rect(Screen.width/18,Screen.height/1.33f,1,1),"Robin Placeholder: Texture Art",style);
		
		} else  if(Time.time > startTime+4 && Time.time < startTime +8){
			GUI.Label(new Rect(Screen.width/18,Screen.height/1.93f,1,1),"and",style);
			GUI.Label(new Rect(Screen.width/18,Screen.height/1.57f,1,1),"Jordan Demo: Animation + Modelling / Marketing",style);
			GUI.Label(new Rect(Screen.width/18,Screen.height/1.33f,1,1),"Taylor Mock: Audio",style);
		
		} else  if(Time.time > startTime+8 && Time.time < startTime +12){
			GUI.Label(new Rect(Screen.width/18,Screen.height/1.93f,1,1),"Footstep sounds from:",style);
			GUI.Label(new Rect(Screen.width/18,Screen.height/1.57f,1,1),"http://www.visionarysound.co.uk",style);
		
		}
		
		
		

 	}
 	
 		
 	void  Update (){
		// Zero lies below any current time, so the check below loads the next scene in this same
		// frame.
		if (Input.anyKeyDown){
			timer = 0;
		}
		
		if(Time.time > timer){
			Application.LoadLevel(Application.loadedLevel + 1);
		}
	}
}
