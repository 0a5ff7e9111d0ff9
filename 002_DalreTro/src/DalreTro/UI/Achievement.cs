/*
 * Drives one achievement row: updateTab fills its level text and progress slider, and
 * updateMileStone switches the row between a focused and an unfocused look and position.
 */
namespace DalreTro.UI
{
    using UnityEngine;
    using UnityEngine.UI;

    public class Achievement : MonoBehaviour
    {
        public Text level;

        public Image icon;
        public Slider slider;
        public Text sliderLabel;

        public GameObject nonFoucs; 

        /// <summary>
        /// The slider bounds are set before the value, so Unity clamps the value to the new range.
        /// The label shows the raw numbers, for example "7/10" for value 7 and max 10.
        /// </summary>
        public void updateTab (string level, int value, int min, int max)
        {
            this.level.text = level;
            slider.minValue = min;
            slider.maxValue = max;
            slider.value = value;
            sliderLabel.text = value + "/" + max;
        }

        /// <summary>
        /// A focused row hides the nonFoucs overlay and moves to the front of its sibling list. Any
        /// other row shows the overlay and moves to the end.
        /// </summary>
        public void updateMileStone(bool isFocus)
        {
            if (isFocus)
            {
                nonFoucs.SetActive(false);
                transform.SetAsFirstSibling();
            }
            else
            {
                nonFoucs.SetActive(true);
                transform.SetAsLastSibling();
            }
        }
        
    }
}
