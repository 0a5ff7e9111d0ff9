/*
 * Builds the player's avatar from UserInfo in its idle animation when the object wakes. It then
 * places the avatar at a fixed local spot, turned 180 degrees about the vertical axis.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using com.zalrenix.dalretro.util;
using com.zalrenix.dalretro.casino;
using UnityEngine.Events;

public class UserPlayerCasinoHall : MonoBehaviour {

	public UnityEvent OnWalkAnimDoneEvent;

	void Awake()
	{
        OnWalkAnimDoneEvent = new UnityEvent();
        MyAvatarBuilder.Build(transform, UserInfo.Instance.playerInfo, AvatarAnim.IDLE);
		transform.localPosition = new Vector3(0.75f, 0f,25.08f);
		transform.Rotate(0f, 180f, 0f);
	}

    [ContextMenu("TestMove")]
	public void ReadyToMove()
	{
    }
}
