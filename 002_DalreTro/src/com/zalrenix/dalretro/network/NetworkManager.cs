/*
 * Scene singleton that runs network coroutines: a connectivity check that retries until a request
 * succeeds, showing alert screens along the way, and a text download with an optional retry limit.
 * loadNetworkData uses them to get the master server list, taken from PlayerPrefs if cached or
 * from the web server otherwise, and passes it to MCHandler.HandleResponse.
 */
using UnityEngine;
using System.Collections;
using com.zalrenix.dalretro.data;
using System.IO;
using DalreTro.UI;
using com.zalrenix.dalretro.util;
using com.zalrenix.dalretro.server;

namespace com.zalrenix.dalretro.network
{
    public class NetworkManager : MonoBehaviour 
    {

        private static NetworkManager _Instance;

        public static NetworkManager Instance
        {
            get{ return _Instance;}
        }

        void Awake()
        {
            _Instance = this;
        }

        #region Net Helper
        /// <summary>
        /// Retries internetCheckingUrl one frame after each failure and never gives up. requestTime
        /// holds the elapsed time recorded at the previous failure, so the try-again dialog appears
        /// at the first failure after it passes timeOutTime. With a limit of 5 and failures at 1,
        /// 3, 6 and 7 seconds, the dialog shows at 7. AlertInternet is shown again on every
        /// failure.
        /// </summary>
        public IEnumerator isInternetConnected(UnityEngine.Events.UnityAction onCompleted=null)
        {
            NetworkData nData = NetworkData.Instance;
            float requestTime = 0;
            float startTime = Time.time;
            bool isDialogShown = false;
            for(int i = 0;true;i++)
            {
                using(WWW www = new WWW(nData.internetCheckingUrl))
                {
                    yield return www;
                    if(www.error != null)
                    {
                        UIManager.Instance.showUI(ScreenInfo.AlertInternet);
                        if(requestTime>nData.timeOutTime && !isDialogShown)
                        {
                            UIManager.Instance.hideUI(ScreenInfo.AlertInternet);
                            //Show Confirmation Dialog
                            UIManager.Instance.showUI(ScreenInfo.TryAgainAlertDialog);
                            isDialogShown = true;
                        }
                        else
                        {
                            requestTime = Time.time - startTime;
                        }
                        yield return null;
                        continue;
                    }
                }
                // The alerts are hidden only when at least one request failed first; onCompleted
                // then runs once.
                if(i>0)
                {
                    UIManager.Instance.hideUI(ScreenInfo.TryAgainAlertDialog);
                    UIManager.Instance.hideUI(ScreenInfo.AlertInternet);
                }

                if(onCompleted != null)
                {
                    onCompleted();
                }
                break;
            }
        }

        //HelperMethod
        public  void loadNetworkData(UnityEngine.Events.UnityAction onCompleted)
        {
            // A cached list in PlayerPrefs is used without any request, and onCompleted then runs
            // synchronously. The list is downloaded only when nothing is cached, and is cached for
            // later runs. The download retries without limit, so the text passed on is never null.
            string pKey = "Master_Server_Json";
            string tableMasterServer = PlayerPrefs.GetString(pKey,string.Empty);

            if(!string.IsNullOrEmpty(tableMasterServer))
            {
                MCHandler.HandleResponse(tableMasterServer);
                if(onCompleted!=null)
                    onCompleted();
                return;
            }
            
            UIManager.Instance.showUI(ScreenInfo.AlertLoadingData(pKey));

            string url = NetworkData.Instance.webServerFileUrl;
            
            StartCoroutine(loadTextFile(url, loadedText=> {

                PlayerPrefs.SetString(pKey,loadedText);
                MCHandler.HandleResponse(loadedText);

                UIManager.Instance.hideUI(ScreenInfo.AlertLoadingData(pKey));

                // Callback
                if(onCompleted!=null)
                    onCompleted();

                
            },-1));
        }

        /// <summary>
        /// numTry -1 retries forever. A positive n lets n failed tries wait and retry, then reports
        /// null on the next failure, so 2 means up to 3 requests. Between tries it waits for
        /// isInternetConnected to succeed. onCompleted must be supplied, because it is called
        /// without a null check.
        /// </summary>
        public IEnumerator loadTextFile(string url,UnityEngine.Events.UnityAction<string> onCompleted=null,int numTry=-1)
        {
            while(true)
            {
                CDebug.WServer.Log(" Try to Get File at ",url);
                using (WWW www = new WWW(url))
                {
                    yield return www;

                    if(www.error != null)
                    {
                        CDebug.Warn(" Error While Loading File ",www.error);

                        if(numTry == 0)
                        {
                            onCompleted(null);
                            yield break;
                        }
                        yield return StartCoroutine(isInternetConnected());
                        numTry = numTry>0?numTry-1:numTry;
                        continue;
                    }

                    onCompleted(www.text);
                    yield break;
                }
            }
        }
        #endregion
    }
}
