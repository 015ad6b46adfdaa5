/*
 * Captures Unity log messages into a static buffer of the latest 50 entries and draws them in a
 * GUI box while displayLog is on. The log callback is hooked only while the component is enabled,
 * but the static Add overloads can be called directly at any time. Each Add rebuilds the joined
 * text that OnGUI draws, and a console key toggles the display in LateUpdate.
 */
using UnityEngine;
using System.Collections;

public sealed class Logger : MonoBehaviour {

	const int maxLines = 50;
	
	public bool displayLog = false;
	
	public Vector2 overridePosition = Vector2.zero;
	
	public TextAnchor overrideTextAnchor = TextAnchor.LowerLeft;
	
	GUIStyle background = new GUIStyle();
	
	Rect displaySize;
	
	public Texture2D back;
	
	private static ulong counter = 0;

	void OnEnable () {
		Application.RegisterLogCallback(Record);
	}
	void OnDisable () {
		Application.RegisterLogCallback(null);
	}
	
	void Record(string message, string stackTrace, LogType type) {
		string m = message;
		if (Application.isEditor) {
			m += '\n' + stackTrace;
		}
		Add(m);
	}

	private static string[] log = new string[0];
	private static string logText = string.Empty;

	void Awake()	{
		background.normal.textColor = Color.white;
		background.wordWrap = true;
		background.alignment = overrideTextAnchor;
		background.padding = new RectOffset(5,5,5,-10);
		background.normal.background = back;
	}

	void LateUpdate()	{
		if(GameManager.GetKeyDown("Console")) {
			displayLog = !displayLog;
		}
	}
	
	void OnGUI() {
		if(displayLog) {
			displaySize = new Rect(overridePosition.x, overridePosition.y - 1, 
			                     Screen.width - overridePosition.x, Screen.height - overridePosition.y);
			GUI.Box(displaySize, logText,background);
		}
	}

	public static void Add(string str)	{
		Add(new string[] {str});
	}
	public static void Add(bool b)	{
		Add(b.ToString());
	}
	public static void Add(float f)	{
		Add(f.ToString());
	}
	/// <summary>
	/// Entries get a running number, and the oldest are dropped once the total passes 50: with 50
	/// stored and two added, the first two are removed. Clear empties the buffer but leaves counter
	/// running, so numbering continues.
	/// </summary>
	public static void Add(string[] str) {
		System.Collections.Queue newLog = new System.Collections.Queue();

		for(int i = 0; i < log.Length; i++) {
			newLog.Enqueue(log[i]);
		}

		for(int i = 0; i < str.Length; i++) {
			newLog.Enqueue("(Log:" + counter++ + ") " + str[i]);
		}

		while(newLog.Count > maxLines) {
			newLog.Dequeue();
		}

		log = new string[newLog.Count];

		int index = 0;
		while(newLog.Count > 0) {
			log[index++] = (string)newLog.Dequeue();
		}

		logText = string.Empty;
		
		for(int i = 0; i < log.Length; i++) {
			logText += log[i] + '\n';
		}
	}

	public static void Clear() {
		log = new string[0];
		logText = string.Empty;
	}
}
