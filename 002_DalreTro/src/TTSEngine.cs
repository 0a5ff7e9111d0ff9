using System.Security.Cryptography;
using UnityEngine;

/// <summary>
/// Each call opens and disposes its own AndroidJavaClass handle to the plugin class.
/// </summary>
public static class TTSEngine
{
	#region CONSTANTS
	public const string CLASS_NAME = "com.android.unity3d.tts.plugin.TTSEngine";
	
	public const int SUCCESS = 0;
	public const int ERROR = -1;
	/// <summary>
	/// speak returns ERROR itself when initialisation has not finished.
	/// </summary>
	public const int STOPPED = -2;
	
	public const int QUEUE_ADD = 1;
	public const int QUEUE_FLUSH = 0;
	#endregion
	#region INIT
	/**
	 * Sets the Rate and Pitch for speech and initializes the android TextToSpeech object
	 * @param speechRate Relative speed on a logarithmic scale
	 * @param pitch Relative pitch on a logarithmic scale
	 */
	public static void init(float speechRate, float pitch)
	{
		using(AndroidJavaClass ttsClass = new AndroidJavaClass(CLASS_NAME))
		{
			// Once init is done, later calls change nothing, so use setSpeechRate and setPitch to
			// adjust it.
			if(!ttsClass.CallStatic<bool>("isInitDone") )
			{
				ttsClass.CallStatic("init", speechRate, pitch);
			}
		}
	}
	
	public static void shutdown()
	{
		using(AndroidJavaClass ttsClass = new AndroidJavaClass(CLASS_NAME))
		{
			ttsClass.CallStatic("shutdown");
		}
	}
	
	public static int getStatus()
	{
		using(AndroidJavaClass ttsClass = new AndroidJavaClass(CLASS_NAME))
		{
			return ttsClass.CallStatic<int>("getStatus");
		}
	}
	
	public static bool isInitDone()
	{
		using(AndroidJavaClass ttsClass = new AndroidJavaClass(CLASS_NAME))
		{
			return ttsClass.CallStatic<bool>("isInitDone");
		}
	}
	#endregion
	#region Set Pitch And Rate
	public static int setSpeechRate(float speechRate)
	{
		using(AndroidJavaClass ttsClass = new AndroidJavaClass(CLASS_NAME))
		{
			return ttsClass.CallStatic<int>("setSpeechRate", speechRate);
		}
	}
	
	public static int setPitch(float pitch)
	{
		using(AndroidJavaClass ttsClass = new AndroidJavaClass(CLASS_NAME))
		{
			return ttsClass.CallStatic<int>("setPitch", pitch);
		}
	}
	#endregion
	#region Speech
	public static bool isSpeaking()
	{
		using(AndroidJavaClass ttsClass = new AndroidJavaClass(CLASS_NAME))
		{
			return ttsClass.CallStatic<bool>("isSpeaking");
		}
	}

	public static int speak(string name, string msg)
	{
		// Joined with no separator and spoken with QUEUE_FLUSH. For example, "Bob" and "hi" become
		// "Bobhi".
		return speak(name + msg);
	}
	
	/*
	 *  @param msg The string of text to be spoken
	 *  
	 *  @param mode TextToSpeech.QUEUE_FLUSH to stop current speches
	 */

    public static int speak(string msg, int mode = TTSEngine.QUEUE_FLUSH)
	{
		using(AndroidJavaClass ttsClass = new AndroidJavaClass(CLASS_NAME))
		{
			// Before init completes, the text is dropped and ERROR is returned instead of calling
			// the plugin.
			if(ttsClass.CallStatic<bool>("isInitDone") )
			{
				return ttsClass.CallStatic<int>("speak", msg, mode);
			}
			else 
				return ERROR;
		}
	}
	#endregion
}
