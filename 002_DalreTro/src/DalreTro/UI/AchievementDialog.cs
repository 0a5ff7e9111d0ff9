/*
 * Shows an achievement dialog built from collectable rows and milestone rows. The UI root passes
 * an AchievementDialogInfo to showUI or updateUI. updateCollectables picks a tier label and a
 * slider maximum for each collectable value, and updateMileStones maps each milestone key to a
 * fixed row and sets its focus. A separate background object is switched on and off together with
 * the dialog. close hides the dialog and reports a DialogCloseEvent to the UIRoot found in Awake.
 */
namespace DalreTro.UI
{
    using UnityEngine;
    using System.Collections;
    using System.Collections.Generic;
    using UnityEngine.UI;

    public class AchievementDialog : MonoBehaviour, DialogComponent, UIComponent
    {
		public const string ID ="achievement_dialog";

        /// <summary>
        /// This is the nearest UIRoot among the parents, found in Awake; close needs it to send its
        /// event.
        /// </summary>
        UIRoot uiRoot;
        /// <summary>
        /// Holds the last info accepted by updateUI; close reads its Id.
        /// </summary>
        AchievementDialogInfo dialogInfo;

        RectTransform rectTransform;

        /// <summary>
        /// Rows are matched by index to the info's name and value arrays, so there must be at least
        /// as many rows as names.
        /// </summary>
        public Achievement[] collectables;

        /// <summary>
        /// Needs at least thirteen entries, because getMileStone returns indexes 0 to 12.
        /// </summary>
        public Achievement[] mileStones;


        public GameObject background;

        void Awake()
        {
            uiRoot = (UIRoot)GetComponentInParent(typeof(UIRoot));
            rectTransform = GetComponent<RectTransform>();
        }

        void OnEnable()
        {
            background.SetActive(true);
            // The background is placed first among its siblings so it draws behind them.
            background.transform.SetAsFirstSibling();
        }

        void OnDisable()
        {
            background.SetActive(false);
        }

		#region UIComponent Members
		public string Id {
			get { return AchievementDialog.ID; }
		}
		
		public void updateUI (UIInfo info)
		{
            // Any other info type is ignored and leaves every row unchanged.
            if (info is AchievementDialogInfo)
            {
                dialogInfo = (AchievementDialogInfo) info;
                updateCollectables(dialogInfo.collectablesName, dialogInfo.collectablesValue);
                updateMileStones(dialogInfo.milestonevalues);
            }
		}

        private void updateMileStones(IDictionary<string, bool> map)
        {
            foreach (KeyValuePair<string, bool> pair in map)
            {
                getMileStone(pair.Key).updateMileStone(pair.Value);
            }
        }

        /// <summary>
        /// Keys "2" to "5" map to rows 0 to 3, and keys "7" to "15" map to rows 4 to 12. Any other
        /// key, such as "6", falls back to row 0.
        /// </summary>
        private Achievement getMileStone(string id)
        {
            switch (id)
            {
                case "2" : return mileStones[0];
                case "3" : return mileStones[1];
                case "4" : return mileStones[2];
                case "5" : return mileStones[3];

                case "7" : return mileStones[4];
                case "8" : return mileStones[5];
                case "9" : return mileStones[6];
                case "10" : return mileStones[7];
                case "11" : return mileStones[8];
                case "12" : return mileStones[9];
                case "13" : return mileStones[10];
                case "14" : return mileStones[11];
                case "15" : return mileStones[12];
            }
            return mileStones[0];
        }

        private void updateCollectables(string[] collectableName, int[] collectableValue)
        {
            string lebel = string.Empty;
            int max = 0;
            for (int i = 0; i < collectableName.Length; i++)
            {
                // Collectable 9 uses the cool streak tiers, and every other index uses the hand
                // tiers. For example, a hand value of 25 gives the label " X20" and a maximum of
                // 35, so the row reads the name plus " X20" with the slider at 25 of 35. A null
                // label (a hand value below 1, or a cool streak value below 5) adds nothing to the
                // name.
                if (i != 9)
                {
                    lebel = getMultilpierForHands(collectableValue[i]);
                    max = getMaxValueForHands(collectableValue[i]);
                } else
                {
                    lebel = getMultilpierForCoolStreak(collectableValue[i]);
                    max = getMaxValueForCoolstreak(collectableValue[i]);
                }
                collectables[i].updateTab(collectableName[i] + lebel , collectableValue[i], 0, max);
            }
            
        }

        /// <summary>
        /// Returns the highest tier the value has reached: 1 to 9 gives no suffix, 10 to 19 gives "
        /// X10", and so on up to " X100" from 100. Values below 1 give null.
        /// </summary>
        private string getMultilpierForHands(int minValue)
        {
            if (minValue >= 1 && minValue < 10)
            {
                return string.Empty;
            }
            else if( minValue >= 10 && minValue < 20)
            {
                return " X10";
            }
            else if (minValue >= 20 && minValue < 35)
            {
                return " X20";
            }
            else if (minValue >= 35 && minValue < 50)
            {
                return " X35";
            }
            else if (minValue >= 50 && minValue < 100)
            {
                return " X50";
            }
            else if (minValue >= 100)
            {
                return " X100";
            }
            return null;
        }

        /// <summary>
        /// Uses the same scheme with tiers at 5, 10, 15 and 20; values under 5 give null.
        /// </summary>
        private string getMultilpierForCoolStreak(int minValue)
        {
            
            if (minValue >= 5 && minValue < 10)
            {
                return " X5";
            }
            else if (minValue >= 10 && minValue < 15)
            {
                return " X10";
            }
            else if (minValue >= 15 && minValue < 20)
            {
                return " X15";
            }
            else if (minValue >= 20)
            {
                return " X20";
            }
            return null;
        }

        /// <summary>
        /// Returns the slider target for a value, with inclusive upper bounds. So 10 targets 10
        /// even though its label already reads " X10". Above 100 the value itself becomes the
        /// maximum, so the bar is full.
        /// </summary>
        private int getMaxValueForHands(int value)
        {
            if (value >= 0 && value <= 10)
            {
                return 10;
            }
            else if (value <= 20)
            {
                return 20;
            }
            else if (value <= 35)
            {
                return 35;
            }
            else if (value <= 50)
            {
                return 50;
            }
            else if (value <= 100)
            {
                return 100;
            }

            return value;
        }

        /// <summary>
        /// Targets are 5, 10, 15 and 20. A value of 5 already targets 10, while 10 still targets
        /// 10. Above 20 the bar is full at the value itself.
        /// </summary>
        private int getMaxValueForCoolstreak(int value)
        {
            if (value >= 0 && value < 5)
            {
                return 5;
            }
            else if (value >= 5 && value <= 10)
            {
                return 10;
            }
            else if (value <= 15)
            {
                return 15;
            }
            else if (value <= 20)
            {
                return 20;
            }

            return value;
        }

        /// <summary>
        /// The rows are filled before activation. Moving the dialog to last sibling makes it draw
        /// above its siblings.
        /// </summary>
        public void showUI (UIInfo info)
		{
            updateUI(info);
            this.gameObject.SetActive(true);
            rectTransform.SetAsLastSibling();
		}

		public void hideUI (UIInfo info)
		{
            this.gameObject.SetActive(false);
		}
		#endregion

		#region DialogComponent Members
		public bool IsVisible {
            get { return this.gameObject.activeInHierarchy; }
		}

        /// <summary>
        /// dialogInfo.Id returns the constant ID even if no info ever arrived, so the close event
        /// always names this dialog.
        /// </summary>
        public void close()
        {
            this.gameObject.SetActive(false);
            uiRoot.invokeEventListener(new DialogCloseEvent(dialogInfo.Id));
        }
        #endregion
    }
}
