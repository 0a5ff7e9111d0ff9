/*
 * Value describing an alert dialog: id, title, message, detail, DialogType, a delay and a waiting
 * flag. The shorter constructor overloads fill the missing fields with empty strings, a zero delay
 * and false. Equality looks only at title, type and isWaiting.
 */
namespace DalreTro.UI
{
	using UnityEngine;
	using System;


	public struct AlertDialogInfo : UIInfo
	{
		public string id;
		public string title;
		public string message;
		public string detail;
		public DialogType type ;
		public float delayTime;
		public bool isWaiting;
	
		/// <summary>
		/// Full form; each shorter overload sets the same fields and supplies defaults for the ones
		/// it omits.
		/// </summary>
		public AlertDialogInfo (string id, string title, string message, string detail, DialogType type, float delayTime,bool isWaiting)
		{
			this.id = id;
			this.title = title;
			this.message = message;
			this.detail = detail;
			this.type = type;
			this.delayTime = delayTime;
			this.isWaiting = isWaiting;
		}
		/** *for backwards compatibility */
		public AlertDialogInfo (string id, string title, string message, DialogType type, float delayTime, bool isWaiting)
		{
			this.id = id;
			this.title = title;
			this.message = message;
			this.detail = string.Empty;
			this.type = type;
			this.delayTime = delayTime;
			this.isWaiting = isWaiting;
		}

		/** *for backwards compatibility */
		public AlertDialogInfo (string id, string title, DialogType type, float delayTime,bool isWaiting)
		{
			this.id = id;
			this.title = title;
			this.type = type;
			// With no message or detail given, both become empty strings rather than null.
			this.message = string.Empty;
			this.detail = string.Empty;
			this.delayTime = delayTime;
			this.isWaiting = isWaiting;
		}
		/** *for backwards compatibility */
		public AlertDialogInfo (string id, string title, string message,  DialogType type)
		{
			this.id = id;
			this.title = title;
			this.message = message;
			this.detail = string.Empty;
			this.type = type;
			// With no delay or waiting flag given, the alert has zero delay and is not waiting.
			this.delayTime = 0f;
			this.isWaiting = false;
		}

		/** *for backwards compatibility */
		public AlertDialogInfo (string id, string title, string message,  DialogType type, float delayTime)
		{
			this.id = id;
			this.title = title;
			this.message = message;
			this.detail = string.Empty;
			this.type = type;
			this.delayTime = delayTime;
			this.isWaiting = false;
		}
		
		/** *for backwards compatibility */
		public AlertDialogInfo (string id, string message, DialogType type)
		{
			this.id = id;
			// With no separate title, the id doubles as the title, so id "x" gives title "x", and
			// that title is what equality compares.
			this.title = id;
			this.message = message;
			this.detail = string.Empty;
			this.type = type;
			this.delayTime = 0f;
			this.isWaiting = false;
		}
		
		/** *for backwards compatibility */
		public AlertDialogInfo (string id, string message, DialogType type, float delayTime)
		{
			this.id = id;
			this.title = id;
			this.message = message;
			this.detail = string.Empty;
			this.type = type;
			this.delayTime = delayTime;
			this.isWaiting = false;
		}

		

		/// <summary>
		/// The default value: null strings, DialogType's zero value, delay 0 and isWaiting false.
		/// Because equality ignores id and message, any info with a null title, that type and
		/// isWaiting false compares equal to NULL.
		/// </summary>
		public static AlertDialogInfo NULL
		{

			get
			{
				return default(AlertDialogInfo);
			}

		}

		#region UIInfo implementation

		public string Id {
			
			get {
				
				return id;
			}
			
		}
		#endregion

		public DialogType Type {
			
			get {
				
				return type;
			}
			
		}

		/// <summary>
		/// Two infos are equal when title, type and isWaiting match. id, message, detail and
		/// delayTime are ignored, so alerts that differ only in message or id compare equal.
		/// </summary>
		public override bool Equals (object obj)
		{
			if (obj == null) {
					return false;
			}
			if (ReferenceEquals (this, obj)) {
					return true;
			}
			// This is an exact type check, so any object other than a boxed AlertDialogInfo is
			// unequal.
			if (obj.GetType() != typeof(AlertDialogInfo)) {
					return false;
			}
			AlertDialogInfo other = (AlertDialogInfo)obj;
			return title == other.title
					&& type == other.type
					&& isWaiting == other.isWaiting;
		}
		
		/// <summary>
		/// Built from the same three fields as Equals, so equal values hash alike; a null title
		/// contributes 0.
		/// </summary>
		public override int GetHashCode ()
		{
			unchecked {
					return (title != null ? title.GetHashCode () : 0) 
							^ type.GetHashCode () 
							^ isWaiting.GetHashCode ();
			}
		}
		
		/// <summary>
		/// Prints only the fields that take part in equality.
		/// </summary>
		public override string ToString ()
		{
			return string.Format ("[AlertDialogInfo: title={0}, type={1}, isWaiting={2}]",
			                      title,
			                      type,
			                      isWaiting);
		}
		/// <summary>
		/// Both operators defer to Equals, so they follow its three-field rule.
		/// </summary>
		public static bool operator == (AlertDialogInfo lhs, AlertDialogInfo rhs)
		{
			return lhs.Equals (rhs);
		}

		public static bool operator != (AlertDialogInfo lhs, AlertDialogInfo rhs)
		{
			return !lhs.Equals (rhs);
		}
	}
}
