/*
 * Quit confirmation: enabling brings it to the front with its background behind. Yes quits the
 * application, and No only hides it.
 */
using UnityEngine;

public class ExitDialog : MonoBehaviour
{
	public GameObject background;

	void OnEnable ()
	{
		background.gameObject.SetActive (true);
		background.transform.SetAsFirstSibling ();
		transform.SetAsLastSibling ();
	}

	void OnDisable ()
	{
		background.gameObject.SetActive (false);
	}
	
	public void OnClickYes ()
	{
		Application.Quit ();
	}
	
	public void OnClickNo ()
	{

		gameObject.SetActive (false);
	}

}
