/*
 * Countdown for RejoinDialog. upDateTimer stores the dialog and duration and activates the object.
 * Each Update drains the Image fill, updates the seconds label and blends the color. At the end it
 * hides itself and the player action UI, then calls the dialog's OnTimerComplete.
 */
using UnityEngine;
using DalreTro.UI;
using UnityEngine.UI;

namespace DalreTro.UI
{
	public class ProgressBarTimer : MonoBehaviour
	{
		public Image progressBar;
		public Text progressText;

		public ProgressBarColor[] progressColors;
		
		private float progress;
		private float remainingProgress;
		private float revealOffset;

		RejoinDialog dialog;
		
		void Start ()
		{
		}
		
		void OnEnable ()
		{
			UpdateProgress (progress);
			progressBar.type = Image.Type.Filled;
			progressBar.fillAmount = 0;
		}
		void Update ()
		{
			if (revealOffset < 1) {
				// revealOffset rises from 0 to 1 over progress seconds; with progress 10 at 60
				// frames per second, each frame adds about 0.0017.
				revealOffset += Time.deltaTime / progress;
				progressBar.fillAmount = 1 - revealOffset;
				remainingProgress -= Time.deltaTime;
				progressText.text = ((int)remainingProgress).ToString ();
				
				for (int i = 0; i < progressColors.Length; ++i) {
					var p0 = progressColors [i].range.x;
					var p1 = progressColors [i].range.y;
					var size = 1f / (p1 - p0);
					// Each entry blends toward its color by how far revealOffset has moved into
					// its range; range 0.5 to 1 at 0.75 gives a factor of 0.5.
					if (revealOffset >= p0 && revealOffset <= p1) {
						progressBar.color = Color.Lerp (progressBar.color, 
					                                progressColors [i].color, 
					                                (revealOffset - p0) * size);
					}
				}
				if (revealOffset >= 1) {
					revealOffset = 1;
					progressBar.fillAmount = 0;
					gameObject.SetActive(false);
					UIManager.Instance.hideUI (new UIInfo[] { PlayerActionInfo.NULL });
					// dialog is only set by upDateTimer, which must run before the countdown
					// reaches its end.
					dialog.OnTimerComplete();
					
				}
			}
		}

		public void upDateTimer (RejoinDialogInfo info, RejoinDialog dialog)
		{
			this.dialog = dialog;
			gameObject.SetActive (true);
			progress = remainingProgress = info.timer;
		}

		public void UpdateProgress (float value)
		{
			if (value >= 0) {
				// The extra second makes the truncated label start at value, not one below it.
				// Negative values are ignored.
				remainingProgress = value + 1;
				revealOffset = 0;
				
				progress = value;
			}
		}
		
		[System.Serializable]
		public class ProgressBarColor
		{
			public Color color;
			[DualRange(0.0f, 1.0f)]
			public Vector2 range;
		}
	}
}
