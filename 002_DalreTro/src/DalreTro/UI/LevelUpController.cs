/*
 * Runs a level-up panel with a prize wheel. updateUI shows the level count, the spins available, a
 * 24-hour countdown when no spins remain, the wheel prize labels and an animated XP bar. A spin
 * click picks a weighted index for CollisionDetection and sets the wheel turning in Update.
 * FreezWheel later stops it, and OnWheelStop maps the collider the wheel ended on to a prize and
 * raises a LevelUpSpinEvent through UIRoot. Bulb colours, shadow fades and particle alpha run on
 * coroutines and frame counters, while timer and spin flags go to PlayerPrefs.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System;
using System.Collections.Generic;

namespace DalreTro.UI {
	public class LevelUpController : MonoBehaviour, UIComponent {		
		/// <summary>
		/// Width of a full XP bar; IncreaseXPBar scales it by currentXP / aggregateXP.
		/// </summary>
		public const float MAX_XP_BAR_LENTH = 435f;
		public const string LEVEL_UP_ID = "level id";
		public const string LEVEL_UP_CLOSE_EVENT = "level close";
		public const string LEVEL_UP_SPIN_EVENT = "spin event";
		public const string LEVEL_UP_SPIN_COMPLETE_EVENT = "spin complete";
		public const float INITIAL_TRAIL_POSITION = -4.9f;
		public const float TOTAL_TRAIL_LENGTH = 2.7f;
		public const string TIME_KEY = "time key";
		public const string TIMER_STATUS = "timer status";
		public const string TIME_COMPLETE = "time complete";
		public const string SPIN_COUNT_KEY = "spin count key";

		/// <summary>
		/// Values stored in PlayerPrefs under TIMER_STATUS.
		/// </summary>
		public const int TIMER_RUNNING = 1;
		public const int TIMER_STOP = 0;

		/// <summary>
		/// Values stored under SPIN_COUNT_KEY, recording whether any spins are left.
		/// </summary>
		public const int SPIN_COUNT_ZERO = 0;
		public const int SPIN_COUNT_NON_ZERO = 1;

		/// <summary>
		/// States carried in LevelUpSpinEvent.WHEEL_STATE.
		/// </summary>
		public const int WHEEL_SPINING = 1000;
		public const int WHEEL_STOP = 1001;

		/// <summary>
		/// Default wheel speed in degrees per second, which is one full turn a second.
		/// </summary>
		private const int ROTATION_SPEED = 360;

		public Transform wheel;
		/// <summary>
		/// Speed read by RotateWheel; the Speed property lets other code change it, and StopWheel
		/// restores the default.
		/// </summary>
		private float rotationSpeed;

		public Image bulbYellow;
		public Image bulbBlue;

		public Image bulbYellow_1;
		public Image bulbBlue_1;

		public Image bulbYellow_2;
		public Image bulbBlue_2;

		public Image bulbYellow_3;
		public Image bulbBlue_3;		

		public Text starCount;
		public Text spinCount;
		public Text[] valuesOnWheel;


		/// <summary>
		/// Frame counter for the bulb chase in Update.
		/// </summary>
		private int count;
		private bool blinkLights;
		private bool isSpinEnable;
		private bool isRotateWheel;
		private float time;
		public GameObject centralObj;

		private Rigidbody2D wheelRigidBody;
		private UIRoot root;

		private int[] wheelAmounts;
		private float aggregateXP;
		private float currentXP;
		public RectTransform xpBar;
		private LevelUpSpinEvent spinEvent;
		public ParticleSystem particles;
		public ParticleSystem spinsAvailParticles;

		private bool inc;
		private bool incSpin;
		private bool isAnimateStar;
		private bool isAnimateAvailSpin;

		private bool isFade;
		private float alpha;
		private float alphaSpin;
		private float alphaFade;

		public Image aboveWheelShadow;
		public Image pointerCopy;

		public Text timer;

		private int lightCount;

		/// <summary>
		/// Weighted pool of collider indices that OnClickSpin draws from.
		/// </summary>
		private int[] indexArray;


		private void Awake()
		{
			root = GetComponentInParent<UIRoot>();

			// Value i is written 100 - 10*i times, giving 100 zeros, 90 ones and so on down to 10
			// nines. That fills exactly 550 slots, so index 0 is drawn with chance 100/550 and
			// index 9 with 10/550.
			indexArray = new int[550];
			int index = 0;
			for(int i=0; i<=9; i++){
				for(int j=0; j<= (99 - (i*10)); j++){
					indexArray[index] = i;
					index++;
				}
			}

			Shuffle(indexArray);                                            
		}


		private void OnEnable()
		{
		}

		private void OnDisable()
		{
			StopCoroutine(StartTimer(0));
			// Disabling the panel marks the timer as stopped in PlayerPrefs.
			PlayerPrefs.SetInt(TIMER_STATUS,TIMER_STOP);
		}

		private void StartGame()
		{			        
			// Resets the speed and starts the fade at full 0.6 alpha, falling. The coroutines are
			// started by name so SetNumberOfSpinsAvailable can stop them by the same name.
			rotationSpeed = ROTATION_SPEED;

			isFade = true;
			alphaFade = 0.6f;

			StartCoroutine("RunColorFadeOnOffAnimation");
			StartCoroutine("RunLightsAnimation");
		}


		private void Update()
		{
			// While blinkLights is on, from a spin click until the wheel stops, the bulb colours
			// step round once every 10 frames. count reaches 10, blinkBulbs runs, and count resets
			// to 0 and is at once raised to 1.
			if (blinkLights) {
				if (count == 10) {
					blinkBulbs ();
					count = 0;
				}
				count++;                
			}  

			if(isRotateWheel){
				RotateWheel();	
			}		
		}


		/// <summary>
		/// Swaps each slot with a random slot at or after it. Random.Range with int bounds excludes
		/// the upper bound, so rand stays inside the array.
		/// </summary>
		private void Shuffle (int[] arr)
		{
			// Loops through array
			for (int i = 0; i < arr.Length; i++)
			{
				// Stores temporary array value
				int tmp = arr[i];
				// Randomizes index
				int rand = UnityEngine.Random.Range(i, arr.Length);
				arr[i] = arr[rand];
				// Assigns randomized index
				arr[rand] = tmp;
			}
		}


		public void OnClickSpin()
		{
			// Allows one spin per enable: isSpinEnable is cleared here and set again only when
			// SetNumberOfSpinsAvailable gets a count above zero.
			if (isSpinEnable) {
				// Draws a random slot of the weighted pool; the value stored there is the index
				// passed on.
				int index = indexArray[UnityEngine.Random.Range(0, indexArray.Length)];
				centralObj.GetComponent<CollisionDetection>().SetCollider (index);
				isSpinEnable = false;
				isRotateWheel = true;
				blinkLights = true;
				// Held until OnWheelStop fills in the prize and raises it.
				spinEvent = new LevelUpSpinEvent(WHEEL_SPINING);
			}
		}


		private void RotateWheel()
		{
			// Scaled by frame time, so the wheel turns rotationSpeed degrees per second at any
			// frame rate.
			wheel.Rotate (Vector3.back, rotationSpeed * Time.deltaTime);
		}


		private void blinkBulbs()
		{
			// Shifts each of the eight bulb colours one place along the order yellow, blue,
			// yellow_1, blue_1 through blue_3. The first colour, saved in c, wraps round to
			// blue_3, so the pattern seems to travel.
			Color c = bulbYellow.color;

			bulbYellow.color = bulbBlue.color;
			bulbBlue.color = bulbYellow_1.color;

			bulbYellow_1.color = bulbBlue_1.color;
			bulbBlue_1.color = bulbYellow_2.color;

			bulbYellow_2.color = bulbBlue_2.color;
			bulbBlue_2.color = bulbYellow_3.color;


			bulbYellow_3.color = bulbBlue_3.color;
			bulbBlue_3.color = c;
		}



		#region Update UI functions
		private void SetLevelCount(int starCount)
		{
			// The star effect plays only when the new count is exactly one above the number shown:
			// a label of 4 with a count of 5 animates, but a count of 7 does not. The label must
			// hold an integer or int.Parse throws.
			if (int.Parse (this.starCount.text) + 1 == starCount) {
				isAnimateStar = true;
				StartCoroutine(AnimateParticleColor());
			}
			this.starCount.text = starCount.ToString ();			
		}


		private void SetNumberOfSpinsAvailable(int spinCount)
		{
			// A count of zero or less turns the bulbs off and blocks spinning.
			if (spinCount > 0) {
				isSpinEnable = true;
				isAnimateAvailSpin = true;
				StartCoroutine(AnimateSpinParticleColor());

				// Stopping each animation by name before restarting it keeps a single copy
				// running.
				StopCoroutine("RunColorFadeOnOffAnimation");
				StopCoroutine("RunLightsAnimation");
				StartCoroutine("RunColorFadeOnOffAnimation");
				StartCoroutine("RunLightsAnimation");
			} else {
				SetLightsOff();
				isSpinEnable = false;
				isAnimateAvailSpin = false;
			}
			this.spinCount.text = spinCount.ToString ();
		}


		public void updateUI(UIInfo uiInfo) 
		{
			if (uiInfo is LevelUpInfo) {
				LevelUpInfo levelUpInfo = (LevelUpInfo)uiInfo;
				SetLevelCount (levelUpInfo.LevelCount);
				SetNumberOfSpinsAvailable (levelUpInfo.SpinCount);

				// With no spins left, a countdown starts from currentTime, and the PlayerPrefs
				// flags record that it runs.
				if (levelUpInfo.SpinCount == 0) {
					StartCoroutine (StartTimer (levelUpInfo.currentTime));
					PlayerPrefs.SetInt (TIMER_STATUS, TIMER_RUNNING);
					PlayerPrefs.SetInt (SPIN_COUNT_KEY, SPIN_COUNT_ZERO);
				} else {
					PlayerPrefs.SetInt (SPIN_COUNT_KEY, SPIN_COUNT_NON_ZERO);
				} 
								
				// GetSpinAmount reads these stored amounts when the wheel stops.
				SetWheelAmount(levelUpInfo.WheelAmount);
				IncreaseXPBar(levelUpInfo.CurrentXP, levelUpInfo.AggregateXP);
				fillWheelAmount (valuesOnWheel, levelUpInfo.WheelAmount);
			}else if (uiInfo is LevelUpUpdateSpinCountInfo) {
				LevelUpUpdateSpinCountInfo levelUpUpdateSpinCountInfo = (LevelUpUpdateSpinCountInfo)uiInfo;
				UpdateSpinCount (levelUpUpdateSpinCountInfo.NUM_OF_SPINS);

				if (levelUpUpdateSpinCountInfo.NUM_OF_SPINS == 0) {
					StartCoroutine (StartTimer (levelUpUpdateSpinCountInfo.currentTime));
					PlayerPrefs.SetInt (TIMER_STATUS, TIMER_RUNNING);
					PlayerPrefs.SetInt (SPIN_COUNT_KEY, SPIN_COUNT_ZERO);
				} else {
					PlayerPrefs.SetInt (SPIN_COUNT_KEY, SPIN_COUNT_NON_ZERO);
				}				
			}
		}

		public void showUI(UIInfo uiInfo)
		{
			// The object is activated first because coroutines start only on an active object.
			// StartGame runs before updateUI so SetNumberOfSpinsAvailable can restart its
			// animations. SetAsLastSibling draws the panel above its siblings.
			gameObject.SetActive(true);	
			this.transform.SetAsLastSibling();
			StartGame();
			updateUI(uiInfo);
		}

		public void hideUI(UIInfo uiInfo)
		{
			// Clearing these flags ends the particle loops at their next check.
			isAnimateStar = false;
			isAnimateAvailSpin = false;
			gameObject.SetActive(false);
		}

		/// <summary>
		/// Counts down to 24 hours after curntTime, given in milliseconds since the Unix epoch, and
		/// rewrites the label every frame.
		/// </summary>
		IEnumerator StartTimer(long curntTime)
		{
			long time = curntTime;
			DateTime Jan1st1970 = new DateTime (1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);			
			long milliSecondsPerDay = (long)(1000 * 60 * 60 * 24);

			while (true) {				
				// Remaining milliseconds are one day minus the time elapsed since curntTime. For
				// example, a curntTime one hour ago gives 86,400,000 - 3,600,000 = 82,800,000,
				// shown as 23 : 0 : 0.
				var diff = (long)(milliSecondsPerDay - ((DateTime.UtcNow - Jan1st1970).TotalMilliseconds - time));
				// TimeSpan ticks are 100 ns, so milliseconds are multiplied by 10,000.
				TimeSpan ts = new TimeSpan (diff * 10000);				

				// At or past the deadline the label changes, TimerCompleteEvent is raised once,
				// and the status flag is cleared before the loop ends.
				if (diff <= 0) {					
					timer.text = "SPINS AVAILABLE";					
					root.invokeEventListener (new TimerCompleteEvent());
					PlayerPrefs.SetInt (TIMER_STATUS, TIMER_STOP);
					break;
				} else {
					// Fields are not zero-padded, for example 5 : 3 : 9.
					timer.text = ts.Hours + " : " + ts.Minutes + " : " + ts.Seconds;
				}				
				yield return 1;
			}
		}

		private void UpdateSpinCount(int spinCount)
		{
			this.spinCount.text = spinCount.ToString ();
			SetNumberOfSpinsAvailable (spinCount);
		}

		private void fillWheelAmount(Text[] wheelText, int[] wheelAmount)
		{
			// The loop runs over the amounts, so wheelText needs at least as many labels; each
			// label shows a dollar sign and the number.
			for (int i=0; i<wheelAmount.Length; i++) {
				wheelText[i].text = "$" + wheelAmount[i];
			}
		}
		#endregion


		public string Id {
			get {
				return LEVEL_UP_ID;
			}
		}

		private void OnWheelStop()
		{			
			// Stops the bulb chase, then adds the prize for the collider CollisionDetection holds
			// to the event made at the click.
			blinkLights = false;						
			spinEvent.WHEEL_STATE = WHEEL_STOP;
			spinEvent.DailySpinAmount = GetSpinAmount (centralObj.GetComponent<CollisionDetection>().coll);
			root.invokeEventListener (spinEvent);
		}


		private int GetSpinAmount(Collider2D col)
		{			
			// Maps collider names circle 1 through circle 10 onto wheelAmounts[0] through [9]; any
			// other name gives 0.
			switch (col.gameObject.name) {
			case "circle 1":
				return wheelAmounts [0];
			case "circle 2":
				return wheelAmounts [1];
			case "circle 3":
				return wheelAmounts [2];
			case "circle 4":
				return wheelAmounts [3];
			case "circle 5":
				return wheelAmounts [4];
			case "circle 6":
				return wheelAmounts [5];
			case "circle 7":
				return wheelAmounts [6];
			case "circle 8":
				return wheelAmounts [7];
			case "circle 9":
				return wheelAmounts [8];
			case "circle 10":
				return wheelAmounts [9];
			}
			return 0;
		}


		public void SetWheelAmount(int[] wheelAmounts)
		{
			this.wheelAmounts = wheelAmounts;		
		}


		private void StopWheel()
		{			
			// Stops rotation in Update and restores the default speed, which Speed may have
			// changed during the spin, before reporting the result.
			isRotateWheel = false;
			rotationSpeed = ROTATION_SPEED;			
			OnWheelStop ();
		}


		public void FreezWheel()
		{
			// StopWheel is called by name 0.1 s later.
			Invoke("StopWheel", 0.1f);
		}


		public float CurrentXP
		{
			set
			{
				currentXP = value;
			}
		}

		public float AggregateXP
		{
			set
			{
				aggregateXP = value;
			}
		}

		public void IncreaseXPBar(float currentXP, float aggregateXP)
		{
			// The target width is the full bar scaled by progress: 50 of 100 XP gives 435 * 0.5 =
			// 217.5.
			float xpBarLength = MAX_XP_BAR_LENTH * (currentXP / aggregateXP);
			StartCoroutine(RunXPBarAnimation(xpBar.sizeDelta.x, xpBarLength, currentXP));
		}

		IEnumerator RunXPBarAnimation(float currentBarLenth, float xpBarLength, float currentXP)
		{			
			float lerpValue = 0;
			if (xpBarLength < currentBarLenth) {	// XP went down (a new level): the bar fills again from empty
				xpBar.sizeDelta = new Vector2(0, xpBar.sizeDelta.y);
				currentBarLenth = 0;
			}
			// Each frame adds (target - start) * deltaTime / duration, so the bar reaches its
			// target in about 1 s below 60 XP and about 2 s otherwise. For example, 0 to 217.5
			// over 1 s at 60 fps grows about 3.6 a frame; the last step is clamped to the target.
			while (xpBar.sizeDelta.x < xpBarLength) {

				if(currentXP < 60){
					lerpValue = GetLerpValue(xpBarLength - currentBarLenth, 1.0f);
				}else{
					lerpValue = GetLerpValue(xpBarLength - currentBarLenth, 2.0f);
				}

				xpBar.sizeDelta += Vector2.right * lerpValue;
				if (xpBar.sizeDelta.x >= xpBarLength) {
					xpBar.sizeDelta = new Vector2(xpBarLength, xpBar.sizeDelta.y);
				}
				yield return 0;
			}			
		}


		/// <summary>
		/// Fades the wheel shadow and pointer copy by 0.01 alpha a frame in one direction only,
		/// down from 0.6 or back up to it, then ends. It flips isFade so the next start goes the
		/// other way; the limit check reads the alpha written on the previous frame.
		/// </summary>
		IEnumerator RunColorFadeOnOffAnimation()
		{
			while(true){
				
					if(isFade){
						alphaFade -= 0.01f;
						if(pointerCopy.color.a < 0.0f){
							alphaFade = 0.0f;
							isFade = false;
							break;
						}				
					}else{
						alphaFade += 0.01f;
						if(pointerCopy.color.a > 0.6f){
							alphaFade = 0.6f;
							isFade = true;
							break;
						}				
					}				
											
					aboveWheelShadow.color = new Color(aboveWheelShadow.color.r,aboveWheelShadow.color.g,aboveWheelShadow.color.b,alphaFade);					
					pointerCopy.color = new Color(pointerCopy.color.r, pointerCopy.color.g, pointerCopy.color.b, alphaFade);

					yield return 0;
				
			}				

		}

		private float GetLerpValue(float distance, float time)
		{
			// Part of the distance to cover this frame if the whole distance takes time seconds.
			return (distance * Time.deltaTime)/time;
		}


		public float Speed {
			get {
				return rotationSpeed;
			}
			set {
				rotationSpeed = value;
			}
		}

		public void OnClickCross()
		{
			// Does the same as hideUI, and also raises LevelUpCloseEvent through UIRoot.
			isAnimateStar = false;
			isAnimateAvailSpin = false;
			gameObject.SetActive (false);
			root.invokeEventListener (new LevelUpCloseEvent());		
		}

		IEnumerator AnimateParticleColor()
		{
			// Moves the star particles' start alpha back and forth between 0 and 0.79 in 0.02
			// steps, one step a frame, until isAnimateStar is cleared. Each direction takes about
			// 40 frames.
			while (isAnimateStar) {

				if (alpha <= 0.0f) {
					alpha = 0.0f;
					particles.startColor = new Color (particles.startColor.r, particles.startColor.g, particles.startColor.b, alpha);
					inc = true;
				}

				if (alpha >= 0.79f) {
					alpha = 0.79f;
					particles.startColor = new Color (particles.startColor.r, particles.startColor.g, particles.startColor.b, alpha);
					inc = false;
				}

				if (inc) {
					alpha += 0.02f;
					particles.startColor = new Color (particles.startColor.r, particles.startColor.g, particles.startColor.b, alpha);				
				} else {
					alpha -= 0.02f;
					particles.startColor = new Color (particles.startColor.r, particles.startColor.g, particles.startColor.b, alpha);
				}

				yield return 0;
			}
		}

		IEnumerator AnimateSpinParticleColor()
		{
			// Same back-and-forth for the spins-available particles, using their own alpha and
			// direction flag and driven by isAnimateAvailSpin.
			while (isAnimateAvailSpin) {

				if (alphaSpin <= 0.0f) {					
					alphaSpin = 0.0f;
					spinsAvailParticles.startColor = new Color (spinsAvailParticles.startColor.r, spinsAvailParticles.startColor.g, spinsAvailParticles.startColor.b, alphaSpin);
					incSpin = true;
				}

				if (alphaSpin >= 0.79f) {
					alphaSpin = 0.79f;
					spinsAvailParticles.startColor = new Color (spinsAvailParticles.startColor.r, spinsAvailParticles.startColor.g, spinsAvailParticles.startColor.b, alphaSpin);
					incSpin = false;
				}

				if (incSpin) {					
					alphaSpin += 0.02f;
					spinsAvailParticles.startColor = new Color (spinsAvailParticles.startColor.r, spinsAvailParticles.startColor.g, spinsAvailParticles.startColor.b, alphaSpin);				
				} else {					
					alphaSpin -= 0.02f;
					spinsAvailParticles.startColor = new Color (spinsAvailParticles.startColor.r, spinsAvailParticles.startColor.g, spinsAvailParticles.startColor.b, alphaSpin);
				}

				yield return 0;
			}
		}

		IEnumerator RunLightsAnimation()
		{
			while (true) {

				// Lights one yellow and blue bulb pair at each of frames 0, 10, 20 and 30, then
				// resets lightCount and ends after 31 frames. Bulbs not lit keep their colours.
				switch (lightCount) {
				case 0:
					bulbYellow.color = new Color(1.0f, 0.929f, 0.0f, 1.0f);
					bulbBlue_3.color = new Color(1.0f, 0.207f, 0.207f, 1.0f);
					break;
				case 10:
					bulbYellow_3.color = new Color(1.0f, 0.929f, 0.0f, 1.0f);
					bulbBlue.color =  new Color(1.0f, 0.207f, 0.207f, 1.0f);
					break;
				case 20:
					bulbYellow_1.color = new Color(1.0f, 0.929f, 0.0f, 1.0f);
					bulbBlue_2.color =  new Color(1.0f, 0.207f, 0.207f, 1.0f);
					break;
				case 30:
					bulbYellow_2.color = new Color(1.0f, 0.929f, 0.0f, 1.0f);
					bulbBlue_1.color =  new Color(1.0f, 0.207f, 0.207f, 1.0f);
					break;
				}
				lightCount = lightCount + 1;
				yield return 0;

				if (lightCount > 30) {
					lightCount = 0;
					break;
				}
			}

		}

		private void SetLightsOff()
		{
			// All eight bulbs become opaque black.
			bulbYellow.color = new Color(0.0f, 0.0f, 0.0f, 1);
			bulbBlue_3.color =  new Color(0.0f, 0.0f, 0.0f, 1);
			
			bulbYellow_3.color = new Color(0.0f, 0.0f, 0.0f, 1);
			bulbBlue.color =  new Color(0.0f, 0.0f, 0.0f, 1);
			
			bulbYellow_1.color = new Color(0.0f, 0.0f, 0.0f, 1);
			bulbBlue_2.color =  new Color(0.0f, 0.0f, 0.0f, 1);
			
			bulbYellow_2.color = new Color(0.0f, 0.0f, 0.0f, 1);
			bulbBlue_1.color =  new Color(0.0f, 0.0f, 0.0f, 1);
		}


		/// <summary>
		/// Full panel data for updateUI; currentTime is the countdown start in milliseconds since
		/// the Unix epoch.
		/// </summary>
		public struct LevelUpInfo : UIInfo
		{
			int levelCount;
			int spinCount;
			int[] wheelAmount;
			float aggregateXP;
			float currentXP;
			public long currentTime;

			public LevelUpInfo(int levlCount, int spinCount, int[] wheelAmount, float currentXP, float aggregateXP, long currentTime)
			{
				this.levelCount = levlCount;
				this.spinCount = spinCount;
				this.wheelAmount = wheelAmount;
				this.currentXP = currentXP;
				this.aggregateXP = aggregateXP;
				this.currentTime = currentTime;				
			}

			public int LevelCount {
				get {
					return levelCount;
				}
			}

			public int SpinCount {
				get {
					return spinCount;
				}
			}

			public int[] WheelAmount {
				get {
					return wheelAmount;
				}
			}

			public float CurrentXP {
				get {
					return currentXP;
				}
			}

			public float AggregateXP {
				get {
					return aggregateXP;
				}
			}

			public string Id {
				get{
					return LEVEL_UP_ID;
				}
			}
		}


		/// <summary>
		/// Spin count alone, for later updates; a count of zero also restarts the countdown from
		/// currentTime.
		/// </summary>
		public struct LevelUpUpdateSpinCountInfo : UIInfo
		{
			int numOfSpins;
			public long currentTime;

			public LevelUpUpdateSpinCountInfo(int numOfSpins, long currentTimeMillis)
			{
				this.numOfSpins = numOfSpins;				
				this.currentTime = currentTimeMillis;
			}

			public int NUM_OF_SPINS {
				get {
					return numOfSpins;
				}
			}

			public string Id {
				get{
					return LEVEL_UP_ID;
				}
			}
		}


		/// <summary>
		/// Raised by StartTimer when the countdown ends.
		/// </summary>
		public struct TimerCompleteEvent : UIEvent
		{
			public const string TIME_COMPLETE = "time complete";
			public string Id {
				get{
					return TIME_COMPLETE;
				}
			}
		}

		/// <summary>
		/// Created with WHEEL_SPINING at a spin click. OnWheelStop then sets WHEEL_STATE to
		/// WHEEL_STOP and DailySpinAmount to the prize on the stored field before raising it.
		/// </summary>
		public struct LevelUpSpinEvent : UIEvent
		{
			int dailySpinAmount;
			int wheelState;			

			public LevelUpSpinEvent(int state)
			{
				this.wheelState = state;
				dailySpinAmount = 0;
			}

			public int WHEEL_STATE {
				get {
					return wheelState;
				}
				set {
					wheelState = value;
				}
			}

			public int DailySpinAmount {
				get {
					return dailySpinAmount;
				}
				set {
					dailySpinAmount = value;
				}
			}

			public string Id {
				get{
					return LEVEL_UP_SPIN_EVENT;
				}
			}
		}


	    /// <summary>
	    /// Raised by OnClickCross.
	    /// </summary>
	    public struct LevelUpCloseEvent : UIEvent
	    {
            
		    public string Id {
			    get{
				    return LEVEL_UP_CLOSE_EVENT;
			    }
		    }
	    }

		public struct LevelUpSpinCompleteEvent : UIEvent
		{
			public string Id {
				get{
					return LEVEL_UP_SPIN_COMPLETE_EVENT;
				}
			}
		}
	}	
}
