/*
 * Adds step buttons to a Slider: up and down move it by offset, and each button is disabled at its
 * end of the range.
 */
using UnityEngine;
using UnityEngine.UI;

namespace DalreTro.UI
{
	public class CustomSlider : MonoBehaviour
	{

		public Slider slider;
		public Button upButton;
		public Button downButton;
		public int offset = 1;

		void Awake ()
		{
			if (!slider) {
				slider = GetComponentInChildren<Slider> ();
			}
			slider.onValueChanged.AddListener (onValueChanged);
			slider.wholeNumbers = true;
			// A step of zero or less becomes 1, so each press moves the slider by at least one
			// unit.
			offset = offset < 1 ? 1 : offset;

			upButton.onClick.AddListener (onUp);
			downButton.onClick.AddListener (onDown);
		}

		public void onValueChanged (float value)
		{
			downButton.interactable = 
				value == slider.minValue ? false : true;
			upButton.interactable =
				value == slider.maxValue ? false : true;
		}

		public void onUp ()
		{
			if (slider.value < slider.maxValue) {
				// Slider clamps the assigned value to its range, so value 9, max 10 and offset 3
				// gives 10.
				slider.value += offset;
				onValueChanged (slider.value);
			}
		}

		public void onDown ()
		{
			if (slider.value > slider.minValue) {
				slider.value -= offset;
				onValueChanged (slider.value);
			}
		}
	}
}
