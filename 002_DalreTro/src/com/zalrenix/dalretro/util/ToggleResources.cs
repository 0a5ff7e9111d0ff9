/*
 * Instantiates prefabs loaded from Resources paths while the object is enabled, and destroys those
 * instances when it is disabled.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace com.zalrenix.dalretro.util
{
    public class ToggleResources : MonoBehaviour
    {
        public List<string> resourcePaths;
        private List<GameObject> loadedObjs = new List<GameObject>();

        private void OnEnable()
        {
            StartCoroutine(loadResources());
        }

        /// <summary>
        /// All loads and instantiations happen before the single yield, so they run synchronously
        /// inside StartCoroutine during OnEnable. A path that fails to load is reported and
        /// skipped.
        /// </summary>
        IEnumerator loadResources()
        {
            foreach (string resourcePath in resourcePaths)
            {
                GameObject gameObj = Resources.Load<GameObject>(resourcePath);
                if (gameObj != null)
                    loadedObjs.Add(GameObject.Instantiate(gameObj));
                else
                    CDebug.Casino.Alert("Loading Object through resource path fails.  " + resourcePath);
            }
            yield return null;
        }

        private void OnDisable()
        {
            foreach (GameObject gameObj in loadedObjs)
            {
                // Skips instances that were already destroyed elsewhere.
                if (gameObj != null)
                    GameObject.DestroyObject(gameObj);
            }
            loadedObjs.Clear();
            // Runs after the instances are gone, so the prefabs they came from can be freed.
            Resources.UnloadUnusedAssets();
        }


    }
}
