/*
 * Holds three scene pieces. LeaderBoardData is a plain record for one leaderboard row. VisitCasino
 * drives the casino entrance by enabling the gate Animators and passing entry and completion on to
 * ScreenManager. AvatarMannequin rebuilds a dressing-room avatar through MyAvatarBuilder, with a
 * preview path and a commit path. OnClothesChanged is the preview path: it builds from a try-on
 * code and leaves the player's saved avatar alone. UseDress is the commit path: it writes the code
 * into UserInfo before building. An isAnimationOver flag allows one trigger animation at a time
 * until OnAnimationDone clears it.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

using com.zalrenix.dalretro.util;

namespace com.zalrenix.dalretro.ui
{
	public struct LeaderBoardData
	{
		public int rank;
		public string fbId;
		public string country;
		public double bankRoll;
		public string playerName;
		public string levelName;

		public LeaderBoardData (string fbId, string playerName, double bankRoll, string country, int rank, string levelName)
		{
			this.rank = rank;
			this.fbId = fbId;
			this.country = country;
			this.bankRoll = bankRoll;
			this.playerName = playerName;
			this.levelName = levelName;
		}
	}

	public class VisitCasino : MonoBehaviour
	{
		public Animator leftGateAnim;
		public Animator rightGateAnim;
		public ScreenManager screenManager;

		public void Start ()
		{
			// If no object carries the tag, screenManager keeps whatever was assigned in the
			// Inspector.
			GameObject cManager = GameObject.FindGameObjectWithTag (CUnityTags.CASINO_MANAGERS);
			if (cManager != null) {

				screenManager = cManager.GetComponent<ScreenManager> ();
			}
		}

		public void openDooor ()
		{
			// Enabling the Animators lets both gate animations play; they stay enabled afterwards.
			leftGateAnim.enabled = true;
			rightGateAnim.enabled = true;
		}

		public void stopLookAt ()
		{
			SmoothLookAt lookAT = GetComponentInChildren<SmoothLookAt> ();
			if (lookAT != null) {

				lookAT.enabled = false;
			}
		}

		public void onVisitCasinoComplete ()
		{
			StartCoroutine (deActiveCashScreen ());
		}

		IEnumerator deActiveCashScreen ()
		{
			// Waits one second before telling ScreenManager that the visit is finished.
			yield return new WaitForSeconds (1);
			screenManager.onVisitCasinoCompleted ();
		}

		public void OnEnteredInCasino ()
		{
			screenManager.DisableCasinoOuter ();
		}
	}
}



public class AvatarMannequin :MonoBehaviour
{
	private Animator animator;
	private Vector3 defaultPosition;
	private Quaternion defaultRotation;
	private bool isAnimationOver = false;
	private string tempAvatarCode;

	private void Awake ()
	{

		// The pose captured here is restored by SetDefaultSetting after each rebuild, so a rebuild
		// never leaves the mannequin moved.
		defaultPosition = transform.position;
		defaultRotation = transform.rotation;
	}

	private void OnEnable ()
	{

		MyAvatarBuilder.Build (transform,com.zalrenix.dalretro.casino.UserInfo.Instance.playerInfo, AvatarAnim.MANNEQUIN);
		SetDefaultSetting ();
		InitAnimator ();
		// Setting the flag here lets a trigger fire at once, even if an earlier animation was cut
		// off when the object was disabled.
		isAnimationOver = true;
	}

	private void InitAnimator ()
	{

		animator = GetComponent<Animator> ();
	}

	private void SetDefaultSetting ()
	{
		
		transform.position = defaultPosition;
		transform.rotation = defaultRotation;
	}


	public void OnClothesChanged (int changedType,string avatarInfoTry)
	{
		

		// Only the boy dress and hat changes play an animation; a girl dress change or any other
		// type rebuilds without one.
		switch (changedType) {

		case DalreTro.UI.EditAvtar.EditAvtarManager.BOY_DRESS_CHANGE:
			setTrigger ("handCuff");
			break;

		case DalreTro.UI.EditAvtar.EditAvtarManager.BOY_HAT_CHANGE:
			setTrigger ("cap");
			break;

		case DalreTro.UI.EditAvtar.EditAvtarManager.GIRL_DRESS_CHANGE:
			break;

		}

		tempAvatarCode = avatarInfoTry;
		// Builds from a new AvatarInfo that uses the saved typeIndex, so the try-on is shown while
		// the player's stored info stays unchanged.
		MyAvatarBuilder.Build (transform,new com.zalrenix.dalretro.util.AvatarInfo(avatarInfoTry,com.zalrenix.dalretro.casino.UserInfo.Instance.playerInfo.avatarInfo.typeIndex), AvatarAnim.MANNEQUIN);
		SetDefaultSetting ();
	}

	public void UseDress (string avatarInfoUse)
	{
		
		com.zalrenix.dalretro.casino.UserInfo.Instance.playerInfo.avatarInfo.info = avatarInfoUse;
		MyAvatarBuilder.Build (transform, com.zalrenix.dalretro.casino.UserInfo.Instance.playerInfo, AvatarAnim.MANNEQUIN);
		SetDefaultSetting ();

	}

	public void OnPurchaseDone(){
		CDebug.Sysouts.Log("B : "+com.zalrenix.dalretro.casino.UserInfo.Instance.playerInfo.avatarInfo.info);
		// Applies the article code kept in PlayerPrefs through C.ArticleInfo; the two logs show
		// the stored code before and after.
		UseDress (C.ArticleInfo);
		CDebug.Sysouts.Log("A : "+com.zalrenix.dalretro.casino.UserInfo.Instance.playerInfo.avatarInfo.info);
	}

	private void setTrigger (string triggerName)
	{

		// Triggers are refused while an animation is running; isAnimationOver becomes true again
		// only through OnAnimationDone or OnEnable.
		if (string.IsNullOrEmpty (triggerName) || !isAnimationOver) {
			CDebug.Warn ("Set Trigger Name is empty or animation is already running");
			return;

		} 

		// Clearing any pending trigger first keeps a stale one from firing a second time.
		animator.ResetTrigger (triggerName);
		animator.SetTrigger (triggerName);

		isAnimationOver = false;
	}

	private void OnAnimationDone ()
	{
		isAnimationOver = true;
	}

}
