using UnityEngine;
using UnityEngine.Events;

public class CameraController : MonoBehaviour {

    public HallEventManager hEventManager;
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    /// <summary>
    /// Forwards the animation-complete callback to the hall manager; hEventManager must be
    /// assigned.
    /// </summary>
    public void onAnimationComplete()
    {
        hEventManager.OnAnimationCompleted();
    }
}
