/*
 * String constants: Unity tag names for FindGameObjectWithTag lookups (such as CASINO_MANAGERS in
 * VisitCasino.Start), resource names and a user-facing message. Each tag string must match a tag
 * defined in the project, because Unity throws when asked for an undefined tag.
 */
using UnityEngine;

namespace  com.zalrenix.dalretro.util
{

	public class CUnityTags
	{
		public const string LOGIN_SCREEN = "login_screen";
		public const string CASINO_MANAGERS = "casino_managers";
		public const string INTERNET_ALERT_SCREEN = "internet_alert_screen";
		public const string SPIDER_CAMERA = "spider_camera";  // for camera hall.
		public const string CASH_SCREEN = "cash_screen";
		public const string POKER_GAME = "poker_game";		// for table multiplayer seating in game.
		public const string CASINO_HALL = "casino_hall";
		public const string CASINO_OUTER = "casino_mirage_outer"; 
		public const string TABLE_BUYIN = "cash_game_buyin";
		public const string TABLE_SELECTION = "cash_game_table_selection";
		public const string DEALER_DECK = "dealer_deck";

	}

	public class CResrcPath
	{
		public const string ALERT_SCREEN = "alert_screen";
		public const string SETTINGS = "scripts/data";
	}

	public class CMsgs
	{
		public const string NO_INTERNET_CONNECTION = "No Internet Connection .";
	}

}
