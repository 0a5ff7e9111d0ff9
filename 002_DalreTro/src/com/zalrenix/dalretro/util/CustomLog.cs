/*
 * Per-channel logger: each instance holds a DebugProperties object whose flags decide whether its
 * messages reach the Unity console. The channel's header is prefixed to each title.
 */
using UnityEngine;
using com.zalrenix.dalretro.data;

namespace com.zalrenix.dalretro.util
{
	public class CustomLog
	{
		DebugProperties debugProperties;
		
		public CustomLog(DebugProperties debugProperties)
		{
			this.debugProperties = debugProperties;
		}

		public void Msg(string title, params string[] msgs)
		{
			// Msg prints only when both the msg and debug flags are set, because Log checks debug
			// again.
			if (debugProperties.msg)
			{
				Log(title, msgs);
			}
		}
		
		public void Log(string title, params string[] msgs)
		{
			
			if (debugProperties.debug) {
				title = debugProperties.title_header + title;
				title = CDebug.GetRichText (title,debugProperties.debugColorHex,debugProperties.fontSize);
				string msg = msgs != null? string.Concat (msgs) : string.Empty;
				msg = title + msg;
				Debug.Log (msg);
			}
			
		}
		
		public void Alert(string title, params string[] msgs)
		{
			// Alerts also require a development build, and they insert a fixed " ALERT " marker
			// between the title and the messages.
			if (Debug.isDebugBuild == true && debugProperties.debug)
			{
				title = CDebug.GetRichText (debugProperties.title_header+title,"red","10");
				string msg = msgs != null ? string.Concat(msgs) : string.Empty;
				msg = title +CDebug.GetRichText (" ALERT ","red","10") + msg;
				Debug.Log(msg);
			}
		}
	}
}
