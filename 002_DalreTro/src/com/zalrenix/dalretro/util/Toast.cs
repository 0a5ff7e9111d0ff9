/*
 * Draws a short text message with IMGUI near the bottom of the screen, fading in and then out.
 * ShowText writes only static state, so any caller can start a toast that a Toast instance in the
 * scene then renders in OnGUI. A new call replaces the current message and restarts its timing.
 */
using UnityEngine;

namespace com.zalrenix.dalretro.util
{
	public class Toast : MonoBehaviour
	{
		protected GUIStyle StyledText
		{
			get
			{
				// The style is built on first use, which happens inside OnGUI where GUI.skin can
				// be read.
				if (m_textStyle == null)
				{
					m_textStyle = new GUIStyle(GUI.skin.label);
					m_textStyle.fontSize = 21;
				    m_textStyle.fixedHeight = 30;	
					m_textStyle.richText = true;
					m_textStyle.fontStyle = FontStyle.Bold;
					m_textStyle.normal.textColor = new Color(0.8f, 0.8f, 0.8f);
				}
				return m_textStyle;
			}
		}
        /// <summary>
        /// Display lengths in seconds, used as the default time for ShowText.
        /// </summary>
        public const int LENGTH_LONG = 5;
        public const int LENGTH_SHORT = 3;
		private static GUIContent guiContent;
		private static float m_time;
		private static int m_depth;
	    private static float TransitionIn { get; set; }
		private Texture2D m_textureBG;
		protected GUIStyle m_textStyle;

		private void Awake ()
		{
			m_textureBG = new Texture2D(1, 1, TextureFormat.RGBA32, false);
			m_textureBG.SetPixel(0, 0, new Color(0f, 0f, 0f, .75f));
			m_textureBG.Apply();
		}

		private void OnGUI ()
		{
			// Nothing is drawn once the remaining time has run out.
			if (m_time <= 0f)
				return;
			
			// The depth is chosen once per message, one below the current depth; a lower GUI.depth
			// draws on top.
			if (m_depth == 0)
				m_depth = GUI.depth - 1;
			
			GUI.depth = m_depth;
			
			// Timing advances per OnGUI call, which Unity can make several times a frame.
			// TransitionIn rises from 0 past 1 while the text fades in, then m_time counts down.
			// Because Color.Lerp clamps, alpha stays full until m_time drops below 1. With
			// LENGTH_SHORT, that gives about 1 fade-in, 2 solid and 1 fading.
			if (TransitionIn <= 1)
			{
				GUI.color = Color.Lerp(Color.clear, GUI.color, TransitionIn);
				TransitionIn += Time.deltaTime;
			}
			else
			{
				m_time -= Time.deltaTime;
				GUI.color = Color.Lerp(Color.clear, GUI.color, m_time);
			}

			Rect rect = GUILayoutUtility.GetRect(guiContent, StyledText);
            // Centred horizontally and placed at 90% of the free vertical space.
            Rect rectMain = new Rect((Screen.width - rect.width) * 0.5f, (Screen.height - rect.height) * 0.9f, rect.width, rect.height);

        // The 1x1 background texture is stretched to 5 pixels past the text on each side.
        GUI.DrawTexture(new Rect(rectMain.xMin - 5 , rectMain.yMin - 5, rectMain.width + 10, rectMain.height + 10), m_textureBG);

            GUI.Label(rectMain, guiContent, StyledText);
		}

		public static void ShowText(string text, int time = LENGTH_SHORT)
		{
			guiContent = new GUIContent(text);
			m_time = time;
		    m_depth = 0;
            // m_depth was just set to 0, so this restarts the fade-in at 0.
            TransitionIn = m_depth;
		}
	}
}
