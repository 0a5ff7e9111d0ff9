/*
 * A coroutine requests a page from the web server IP held in NetworkData and waits for the reply.
 * It then hides the server-connection alert and shows the rebooting screen.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using DalreTro.UI;
using com.zalrenix.dalretro.util;
using com.zalrenix.dalretro.audio;

public class RebootServerScript : MonoBehaviour {

	private bool isServerRebooting;

	IEnumerator SendRebootServerRequest()
	{
        using (WWW www = new WWW("http://"+com.zalrenix.dalretro.data.NetworkData.Instance.webServerIP+"/unavailable.php"))
        {
            // Neither the response body nor any error is examined, so the screen switch happens
            // whatever the request returns.
            yield return www;

            String id = "Game_Server_Connection";
            UIManager.Instance.hideUI(ScreenInfo.AlertServerConnection(id));

            UIManager.Instance.showUI(ScreenInfo.rebootingServer);
        }
	}
}
