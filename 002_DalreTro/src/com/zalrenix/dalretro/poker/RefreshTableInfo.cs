/*
 * Holds the current table's state in a lazily created ScriptableObject singleton that the poker
 * components read after each server event. It keeps players by player index, plus two inverse
 * charts between player indices and on-screen seats. updateTableData rebuilds those charts so that
 * the local user is drawn at the first seat position, and writes each player's seatIndex.
 */
using UnityEngine;
using System.Collections.Generic;
using com.zalrenix.dalretro.util;
using com.zalrenix.dalretro.data;
using com.zalrenix.dalretro.casino;


namespace com.zalrenix.dalretro.poker {
	public class RefreshTableInfo : ScriptableObject {
		static RefreshTableInfo _Instance;
		public static RefreshTableInfo Instance { 
			get {
				if( _Instance == null ) {
					CDebug.Sysouts.Log("CREATING Instance : ");
					_Instance = ScriptableObject.CreateInstance<RefreshTableInfo>();
				}	
				return _Instance;	        
			}
		}

		/// <summary>
		/// Replaces the singleton; any reference taken earlier still points at the old data.
		/// </summary>
		public static void Clear(){
			_Instance = null;
			_Instance = ScriptableObject.CreateInstance<RefreshTableInfo>();
		}
		
		~RefreshTableInfo(){
			CDebug.Casino.Log(" RefreshTableData is Destroyed ");
		}
		
		
		public string tableId;
		public string tableColor;
		public double tableCost;
		public Stake tableStake;
		public List<string> communityCards = new List<string>();
		public string dealerAction;
		public int sbPlayerIndex;
		public int bbPlayerIndex;
		public double currentBet;
		public double potAmount;
		public string gameStage;
		public string winHandName;
		public List<PlayerInfo> playerLeftList = new List<PlayerInfo>();

		public int targetPlayerIndex;

		public Dictionary<int, PlayerInfo> playersInfo = new Dictionary<int, PlayerInfo>();
		/// <summary>
		/// Maps seat position to player index; seatChart holds the reverse mapping.
		/// </summary>
		public Dictionary<int, int> playerChart = new Dictionary<int, int>();
		public Dictionary<int, int> seatChart = new Dictionary<int, int>();
		
		public PlayerInfo getPlayerInfo(int seatIndex){
			return playersInfo[playerChart[seatIndex]];
		}
		
		
		
		
		
		/// <summary>
		/// Rotates seats around the local user. With 5 players, the client at index 2 and
		/// dealerSeatIndex 3, players 2, 3, 4, 0 and 1 get seats 0, 1, 2, 4 and 5.
		/// </summary>
		public void updateTableData(){
			PokerData data = PokerData.Instance;
			
			int maxPlayerAtTable = data.maxPlayerOnTable;
			int clientPlayerIndex = UserInfo.Instance.playerInfo.playerIndex;
			
			playerChart.Clear();
			seatChart.Clear();
			
			for (int i = 0; i < maxPlayerAtTable; i++){
				int seatPosition = 0;	
				
				if(i > clientPlayerIndex)
					seatPosition = i - clientPlayerIndex;
				else if(i < clientPlayerIndex)
					seatPosition = i + maxPlayerAtTable -  clientPlayerIndex;
				
				// Shifts every seat at or beyond dealerSeatIndex up by one, so that seat number is
				// never assigned to a player.
				if (seatPosition >= data.dealerSeatIndex)
					seatPosition += 1;

				playerChart.Add( seatPosition , i);
				seatChart.Add( i, seatPosition );						
			}
			
			RefreshTableInfo table = RefreshTableInfo.Instance;
			foreach (PlayerInfo player in table.playersInfo.Values) {
				player.seatIndex = seatChart[player.playerIndex];	
			}	
		}
	}
}
