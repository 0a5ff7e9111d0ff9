/*
 * A splash screen. showUI activates it and moves it to last sibling so it covers its siblings,
 * hideUI deactivates it, and updateUI ignores its info.
 */
namespace DalreTro.UI
{
    using UnityEngine;

    public class SplashScreen : MonoBehaviour, UIComponent
    {
        public const string ID = "splash_screen";

        void Awake()
        {
        
        }

        public void updateUI(UIInfo uiInfo)
        {
        }

        public void showUI(UIInfo uiInfo)
        {
            this.gameObject.SetActive(true);
            transform.SetAsLastSibling();
        }

        public void hideUI(UIInfo uiInfo)
        {
            this.gameObject.SetActive(false);
        }

        public string Id
        {
            get { return ID; }
        }
    }
}
