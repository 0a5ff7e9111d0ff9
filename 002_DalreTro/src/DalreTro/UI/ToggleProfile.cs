/*
 * Shows or hides its own GameObject. isOn reports activeSelf, which stays true even when a parent
 * is inactive.
 */
namespace DalreTro.UI
{
    using UnityEngine;

    public class ToggleProfile : MonoBehaviour
    {
        public void On()
        {
            gameObject.SetActive(true);
        }

        public void Off()
        {
            gameObject.SetActive(false);
        }

        public bool isOn()
        {
            return gameObject.activeSelf;
        }
    }
}
