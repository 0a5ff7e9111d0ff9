/*
 * Data for the stakes dialog: the list of stake options, the player level and the bankroll.
 * Equality compares the list by reference, so two infos built from separate lists with equal
 * contents are not equal.
 */
namespace DalreTro.UI
{
    using System.Collections.Generic;

    public struct StakesDialogInfo : UIInfo
    {
        public IList<ChipsStakes> stakesList;
        public int level;
        public long bankroll;

        public StakesDialogInfo(IList<ChipsStakes> stakesList, int level, long bankroll)
        {
            this.stakesList = stakesList;
            this.level = level;
            this.bankroll = bankroll;
        }

        public static StakesDialogInfo NULL
        {
            // NULL is the default value, with a null list and zero level and bankroll, and it
            // equals any info holding those same values.
            get { return default(StakesDialogInfo); }
        }

        public ChipsStakes getStakes(int index)
        {
            // A null list or an out-of-range index returns ChipsStakes.NULL, so index 3 on a
            // three-item list does not throw.
            if (stakesList == null || index < 0 || index >= stakesList.Count)
                return ChipsStakes.NULL;
            return stakesList[index];
        }

        public string Id
        {
            get { return StakesDialog.ID; }
        }

        public override bool Equals(object obj)
        {
            if (!(obj is StakesDialogInfo))
                return false;
            StakesDialogInfo other = (StakesDialogInfo)obj;
            return stakesList == other.stakesList && level == other.level && bankroll == other.bankroll;
        }

        public override int GetHashCode()
        {
            // Hashes the same three fields that Equals compares, so equal infos always hash alike.
            return (stakesList != null ? stakesList.GetHashCode() : 0) ^ level.GetHashCode() ^ bankroll.GetHashCode();
        }

        public static bool operator ==(StakesDialogInfo lhs, StakesDialogInfo rhs)
        {
            return lhs.Equals(rhs);
        }

        public static bool operator !=(StakesDialogInfo lhs, StakesDialogInfo rhs)
        {
            return !lhs.Equals(rhs);
        }
    }

    public enum WhichButton
    {
        STORE,
        FREE_CHIPS
    }
}
