/*
 * Holds the scene references UIManager needs (the two canvases, the background and the alert
 * prefab) plus other panels, and opens the exit dialog when Escape is pressed.
 */
namespace DalreTro.UI
{
    using UnityEngine.UI;
    using UnityEngine;

    public class UIZone : MonoBehaviour
    {
        public Canvas interactableCanvas;
        public Canvas nonInteractableCanvas;
        public Image background;
        public RectTransform alertDialogPrefab;
        public RectTransform stakesDialog;
        public RectTransform achievementDialog;
        public RectTransform leaderBoard;
        public RectTransform store;
        public RectTransform hud;
        public GameObject exitDialog;
        
        


        void Update()
        {
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                exitDialog.SetActive(true);
            }
            // Done every frame, not only when Escape is pressed, so the exit dialog stays last
            // among its siblings and draws above them.
            exitDialog.transform.SetAsLastSibling();
        }

    }
}
