/*
 * Central logging: seven CustomLog channels, each gated by its own settings object from DebugData,
 * plus static error, warning and exception helpers built on Unity's Debug.
 */
using UnityEngine;
using com.zalrenix.dalretro.data;

namespace com.zalrenix.dalretro.util
{
	public static class CDebug
	{
		#region utility static methods

		/// <summary>
		/// The channels are built when CDebug is first used, so they take the DebugData objects
		/// present at that moment.
		/// </summary>
		public static readonly CustomLog Poker = new CustomLog (DebugData.Instance.pokerDebug);
		public static readonly CustomLog Casino = new CustomLog (DebugData.Instance.casinoDebug);
		public static readonly CustomLog FB = new CustomLog (DebugData.Instance.fbDebug);
		public static readonly CustomLog WServer = new CustomLog(DebugData.Instance.webServerDebug);
		public static readonly CustomLog GServer = new CustomLog(DebugData.Instance.gcServerDebug);
		public static readonly CustomLog MServer = new CustomLog(DebugData.Instance.masterServerDebug);
		public static readonly CustomLog Sysouts = new CustomLog(DebugData.Instance.sysOuts);


		public static void Exception(System.Exception exception,string msg = null,Object unityObject = null)
		{
			if(msg != null)
			{
				Error(msg);
			}
			
			Debug.LogException(exception,unityObject);
		}

		public static void Error(string text,byte result)
		{
			// A result of 0 logs nothing; any other code is logged with its description appended.
			if (result == 0)
				return;
			
			Error(text,GetResponseText(result));
		}
		
		public static void Error(params string[] msgs)
		{
			
			Debug.LogError (string.Concat(msgs));
		}
		
		public static void Warn(params string[] msgs)
		{
			
			Debug.LogWarning (string.Concat(msgs));
		}


		public static string GetRichText (string message, string color = "red", string size = "10")
		{
			// Returns the message unchanged; the color and size arguments are ignored.
			return message;
		}

		private static string GetResponseText(byte result)
		{
			switch (result)
			{
			case 0:
				return string.Empty;
			case 5:
				return " Connection Error ";
			case 4:
				return " Bad Request ";
			case 7:
				return " Result Size Error ";
			case 6:
				return " Unknown Error ";
			// Any code not listed above is logged with its number appended.
			default:
				return " Impossible Error : "+result;
				
			}
		}

		#endregion


	}
}
