/*
 * Draws timed subtitle lines, one slot per entry in position. The static Show overloads write text
 * and an end time into a slot, and Hide shortens that slot's lifetime. OnGUI draws each slot until
 * its EndTime, fading alpha in over FadeIn seconds and out over FadeOut seconds. Positions are
 * fractions that scale a box anchored at the bottom-right of the resolution.
 */
using UnityEngine;

public class Subtitle : MonoSingleton<Subtitle>
{
	private struct Subs
	{
		public string Text;
		public float EndTime;
		public float Length;
		
		public Subs(string text, float duration)
		{
			this.Text = text;
			// Length is the span, so the start time is EndTime minus Length.
			this.EndTime = Time.time + duration;
			this.Length = duration;
		}
	}

		
	[System.Serializable]
	public class SubtitlePosition
	{
		public Vector2 position;
		public float FadeIn ;
		public float FadeOut ;
		public Texture2D Image;

		public float x { get { return position.x; }}
		public float y { get { return position.y; }}
	}

	public GUISTYLE style;
	GUIStyle styl;
	GUIStyle txtStyle;

	public SubtitlePosition[] position = new SubtitlePosition[2];

	private Subs[] Text = new Subs[2];
	
	void Start()
	{
		// styl draws the box background; txtStyle copies it without a background, so the label
		// draws no second box.
		styl = new GUIStyle(style.Style);
		txtStyle = new GUIStyle(styl);
		txtStyle.normal.background = null;

		// The slot count follows position, so who must be a valid index into position. Show calls
		// made before Start are lost when this array is replaced.
		Text = new Subs[position.Length];
	}
	
	public static void Show(string text, float time, int who = 0)
	{
		instance.Text[who] = new Subs(text, time);
	}
	
	public static void Show(string text, float time, float fadeIn, float fadeOut, int who = 0)
	{
		instance.Text[who] = new Subs(text, time);
		instance.position[who].FadeIn = fadeIn;
		instance.position[who].FadeOut = fadeOut;
	}
	
	public static void Show(string text, float time, float fadeIn, float fadeOut, Texture2D portrait, int who = 0)
	{
		instance.Text[who] = new Subs(text, time);
		instance.position[who].FadeIn = fadeIn;
		instance.position[who].FadeOut = fadeOut;
		instance.position[who].Image = portrait;
	}
	
	public static void Hide(int who = 0)
	{
		// With Length at 0 the start time equals EndTime, so the fade-in branch gives a negative
		// alpha until EndTime passes.
		instance.Text[who].Length = 0;
	}
	
	void OnGUI()
	{
		if(GameManager.SubtitlesEnabled)
		{
			// At a resolution of 1000 by 600, the box is 800 by 78 with its corner at (200, 522).
			// A position of (0.5, 1) places it at (100, 522).
			Vector2 size = new Vector2( GameManager.Resolution.width * 0.8f, GameManager.Resolution.height * 0.13f);
			Vector2 pos = new Vector2( GameManager.Resolution.width - size.x, GameManager.Resolution.height - size.y);
			
			// The portrait sits one subtitle height (a square portrait's width) left of the text.
			Vector2 iconPos = new Vector2( pos.x - size.y, pos.y);
			
			for(int i = 0; i < Text.Length; i++)
			{
				if(Time.time < Text[i].EndTime)
				{
					if(Time.time < (Text[i].EndTime - Text[i].Length)+ position[i].FadeIn)
					{
						// Alpha is elapsed time over FadeIn. For example, Show for 5 seconds at
						// time 10 with FadeIn 1 gives 0.5 at time 10.5.
						GUI.color = new Color(styl.normal.textColor.r, styl.normal.textColor.g, styl.normal.textColor.b, (Text[i].Length - (Text[i].EndTime - Time.time)) / position[i].FadeIn);
					}
					else if(Time.time >= ( (Text[i].EndTime - Text[i].Length) + position[i].FadeIn) && Time.time < (Text[i].EndTime - position[i].FadeOut))
					{
						GUI.color = new Color(styl.normal.textColor.r, styl.normal.textColor.g, styl.normal.textColor.b, 1);
					}
					else
					{
						// Alpha drops toward 0 over the last FadeOut seconds.
						GUI.color = new Color(styl.normal.textColor.r, styl.normal.textColor.g, styl.normal.textColor.b, (Text[i].EndTime - Time.time) / position[i].FadeOut);
					}
					
					GUI.Box(new Rect(pos.x * position[i].x, pos.y * position[i].y, size.x, size.y), string.Empty, styl);
					GUI.DrawTexture(new Rect(iconPos.x * position[i].x, iconPos.y* position[i].y, size.y, size.y), position[i].Image, ScaleMode.ScaleToFit);
					// The label starts half a box-height right of the box's left edge and is
					// narrowed by the same amount.
					GUI.Label(new Rect(pos.x * position[i].x + size.y/2f, pos.y* position[i].y, size.x - size.y/2f, size.y), Text[i].Text, txtStyle);
				}
			}
		}
	}
}
