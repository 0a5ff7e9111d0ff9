/*
 * Runs the casino hall intro. On start it shows or hides the skip button, makes a fresh seated
 * event and activates the avatar chosen by the player's avatar type index. When the walk animation
 * finishes, the scene fades to black and listeners of OnPlayerSeatedEvent are told the player is
 * seated. A completed camera animation records a preference so later visits offer the skip button.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using com.zalrenix.dalretro.casino;
using com.zalrenix.dalretro.server;
using com.zalrenix.dalretro.util;
using com.zalrenix.dalretro.data;

public class HallEventManager : MonoBehaviour
{

    [HideInInspector]
    public UnityEvent hallEvent;
	public GameObject hallCamera;
	public GameObject directionalLight;
    public UnityEngine.UI.Button skipButton;
	public SceenFader fader;
	public UserPlayerCasinoHall[] players;
	public UnityEvent OnPlayerSeatedEvent;

    /// <summary>
    /// Set from avatarInfo.typeIndex, which AuthManager sets to 0 for the male and 1 for the female
    /// selection, and used directly as an index into players.
    /// </summary>
    private int playerIndex;

	// Use this for initialization
	void Start ()
	{
        // The skip button appears if the intro has finished once before (SKIP_ENABLE above zero)
        // or if CasinoData asks to skip.
        if (PlayerPrefs.GetInt("SKIP_ENABLE", 0) > 0 || CasinoData.Instance.skipAnimation == true)
        {
            skipButton.gameObject.SetActive(true);
        }
        else 
        {
            skipButton.gameObject.SetActive(false);
        }
        // Replacing the event here discards any listener attached in the Inspector or before
        // Start, so subscribers must register after Start runs.
        OnPlayerSeatedEvent = new UnityEvent();
        playerIndex = UserInfo.Instance.playerInfo.avatarInfo.typeIndex;
		this.StartPlay();
	}

    public void OnAnimationCompleted()
    {

        // Writes the flag only the first time, so the stored value stays 1 on every later call.
        if (PlayerPrefs.GetInt("SKIP_ENABLE", 0) == 0)
        {
            PlayerPrefs.SetInt("SKIP_ENABLE", 1);
        }
    }

    public void StartSceen(float fadeSpeed)
    {
       fader.StartSceen(fadeSpeed);
    }

    public void EndSceen()
    {
        fader.EndSceen(delegate
        {
        });
    }
    //Activate the player avatar in the hall
    void StartPlay()
    {   

        //Get the suitable player avatar here
        players[playerIndex].gameObject.SetActive(true);
    }

    //Animation event here for player.cs
    void OnWalkAnimDone()
   {

       EndSceen();

       // Fires at once while the fade is only beginning, because EndSceen passes the fader an
       // empty finish callback.
       OnPlayerSeatedEvent.Invoke();

   }

    public void ActivateHallCamera()
    {
        directionalLight.SetActive(true);
        hallCamera.SetActive(true);
    }
}
