/*
 * A value type that wraps an int dialog kind: -1 for None, 0 for Interactable and 1 for
 * NonInteractable. Equals, GetHashCode, == and != all compare only that int. As a result,
 * default(DialogType), which holds 0, equals Interactable. UIManager uses it to choose the canvas
 * for alert dialogs.
 */
namespace DalreTro.UI
{
    public struct DialogType
    {
        private int mType;

        public DialogType(int mType)
        {
            this.mType = mType;
        }

        public static DialogType None
        {
            get { return new DialogType(-1); }
        }

        public static DialogType Interactable
        {
            get { return new DialogType(0); }
        }

        public static DialogType NonInteractable
        {
            get { return new DialogType(1); }
        }

        public int type
        {
            get { return mType; }
        }

		/// <summary>
		/// Null, or any object that is not a DialogType, is unequal.
		/// </summary>
		public override bool Equals (object obj)
		{
			if (obj == null){
                return false;
            }
            
            if (ReferenceEquals(this, obj)){
                return true;
            }
            
            if (obj.GetType() != typeof(DialogType)){
                return false;
            }
            
            DialogType other = (DialogType) obj;
            return mType == other.mType;
		}

		public override int GetHashCode ()
		{
			return mType.GetHashCode();
		}

        public static bool operator ==(DialogType lhs, DialogType rhs)
        {
            return lhs.type == rhs.type;
        }

        public static bool operator !=(DialogType lhs, DialogType rhs)
        {
            return lhs.type != rhs.type;
        }
    }
}
