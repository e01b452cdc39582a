/*
 * Routes in-game server responses for a fish-shooting room to handler methods.
 * InGameHandleResponse reads the response code stored under the CTP_TAG parameter key. Each
 * handler casts the numbered parameters to fixed types, deserializes JSON strings with
 * Newtonsoft.Json where needed, and passes the values to a GameLogic instance or to UI singletons.
 * Only the join-room handler creates that GameLogic instance, so every handler that calls
 * gameLogic needs a join response to have been handled first. Several handlers drop their message
 * unless the current screen is INGAME_NORMAL or INGAME_BOSS, and a failed join sends the player
 * back to the lobby.
 */
using ExitGames.Client.Photon;

namespace DorreRix
{
	public class InGameLogicManager
	{

		private InGameLogicManager ()
		{
		}

		private static InGameLogicManager inst;

		/// <summary>
		/// The instance is created on first access. The private constructor leaves Instance as the
		/// only way to get one, so all handlers share one gameLogic field.
		/// </summary>
		public static InGameLogicManager Instance {
			get {
				if (inst == null) {
					inst = new InGameLogicManager ();
				}
				return inst;
			}
		}

		/// <summary>
		/// This is null until the first join response. Each later join clears it and replaces it.
		/// Nothing in this class resets it when the player leaves or logs in.
		/// </summary>
		GameLogic gameLogic;


		public void InGameHandleResponse (OperationResponse operationResponse)
		{
			// The response code sits under the parameter key equal to CTP_TAG's byte value. A code
			// that no branch below matches is ignored.
			BaseNetWork.RESPONSE_CODE keyCode = (BaseNetWork.RESPONSE_CODE)operationResponse [(byte)BaseNetWork.RESPONSE_CODE.CTP_TAG];
			if (keyCode == BaseNetWork.RESPONSE_CODE.MST_SERVER_LOGIN) {
				//Nếu là gói tin login thì xóa phòng
				HandleLoginResponse (operationResponse);
			} else if (keyCode == BaseNetWork.RESPONSE_CODE.MST_SERVER_PLAYER_JOIN_ROOM) {
				// join phòng
				HandleJoinGameNormal (operationResponse);
			} else if (keyCode == BaseNetWork.RESPONSE_CODE.MST_SERVER_ANOTHER_PLAYER_JOIN_ROOM) {
				//tạo 1 player khác join phòng
				HandleOtherJoinGameNormal (operationResponse);
			} else if (keyCode == BaseNetWork.RESPONSE_CODE.MST_SERVER_PING) {
				// Ping replies go to SyncTimeControl and not through gameLogic, so they do not
				// depend on a room having been joined.
				Singleton<SyncTimeControl>.Instance.HandlePing (operationResponse);
			} else if (keyCode == BaseNetWork.RESPONSE_CODE.MST_SERVER_CREATE_FISH) {
				HandleCreateFish (operationResponse);
			} else if (keyCode == BaseNetWork.RESPONSE_CODE.MST_SERVER_INGAME_CHAT) {
				HandleChatInGame (operationResponse);
			} else if (keyCode == BaseNetWork.RESPONSE_CODE.MST_SERVER_NOT_FIND_FISH) {
				HandleNotFindFish(operationResponse);
			}else if (keyCode == BaseNetWork.RESPONSE_CODE.MST_SERVER_FISH_DEATH) {
				HandleFishDeath(operationResponse);
			}else if (keyCode == BaseNetWork.RESPONSE_CODE.MST_SERVER_SHOOTING) {
				HandleShooting (operationResponse);
			}else if(keyCode == BaseNetWork.RESPONSE_CODE.MST_SERVER_PLAYER_LEAVE_ROOM){
				HandleLeaveRoom (operationResponse);
			}else if(keyCode == BaseNetWork.RESPONSE_CODE.MST_SERVER_PLAYER_ANOTHER_LEAVEROOM){
				HandleOtherExitRoom (operationResponse);
			}else if (keyCode == BaseNetWork.RESPONSE_CODE.MST_SERVER_CHANGE_GUN) {
				HandleChangeGun (operationResponse);
			}else if (keyCode == BaseNetWork.RESPONSE_CODE.MST_SERVER_SEND_CLEAR_SPECIAL_FISH) {
				HandleClearSpecialFish (operationResponse);
			}else if (keyCode == BaseNetWork.RESPONSE_CODE.MST_SERVER_TAKE_JACKPOT) {
				HandleTakeJackpot (operationResponse);
			}else if (keyCode == BaseNetWork.RESPONSE_CODE.MST_SERVER_REMOVE_JACKPOT) {
				HandleRemoveJackpot (operationResponse);
			}else if (keyCode == BaseNetWork.RESPONSE_CODE.MST_SERVER_USING_ITEM) {
				HandleUsingItem (operationResponse);
			}else if (keyCode == BaseNetWork.RESPONSE_CODE.MST_SERVER_GET_ITEM_INFO) {
				GetItemInfo (operationResponse);
			}else if (keyCode == BaseNetWork.RESPONSE_CODE.MST_SERVER_TAKE_ITEM) {
				TakeItemInfo (operationResponse);
			}else if (keyCode == BaseNetWork.RESPONSE_CODE.MST_SERVER_TAKE_BOOM_FISH) {
				HandleTakeBombFish (operationResponse);
			}else if (keyCode == BaseNetWork.RESPONSE_CODE.MST_SERVER_CONFIRM_MESSAGE) {
				HandleConfirmResponce (operationResponse);
			}else if (keyCode == BaseNetWork.RESPONSE_CODE.MST_SERVER_UPDATE_ROOM_INFO) {
                HandleUpdateRoomInfoResponce(operationResponse);
            }else if (keyCode == BaseNetWork.RESPONSE_CODE.MST_SERVER_SEND_NOTIFICATION) {
                HandleNotifyInGame(operationResponse);
            }else if (keyCode == BaseNetWork.RESPONSE_CODE.MST_SERVER_CLEAR_ALL_NORMAL_FISH) {
                HandleClearAllNormalFish(operationResponse);
            }else if (keyCode == BaseNetWork.RESPONSE_CODE.MST_SERVER_UPDATE_PLAYER_BALANCE) {
                HandleUpdateBalance(operationResponse);
            }else if (keyCode == BaseNetWork.RESPONSE_CODE.MST_SERVER_GET_PLAYER_INFO) {
                HandleGetProfileInfo(operationResponse);
            }else if (keyCode == BaseNetWork.RESPONSE_CODE.MST_SERVER_MINIPOKER_SPIN_RESPONSE) {
                // The mini poker spin result is also routed here. This class reads only key 5 of
                // it.
                HandleResultSpinMiniPoker(operationResponse);
            }else if (keyCode == BaseNetWork.RESPONSE_CODE.MST_SERVER_CASHOUT_NOTIFICATION) {
                HandleNotifyCashOut(operationResponse);
            }else if (keyCode == BaseNetWork.RESPONSE_CODE.MST_SERVER_TAKE_JACKPOT_FREETURN) {
                HandleGetFreeTurn(operationResponse);
            }else if (keyCode == BaseNetWork.RESPONSE_CODE.MST_SERVER_GET_CURRENT_JACKPOT_FREETURN) {
                HandleCurrentFreeTurn(operationResponse);
            }else if (keyCode == BaseNetWork.RESPONSE_CODE.MST_SERVER_PLAY_JACKPOT_FREETURN) {
                HandlePlayFreeTurn (operationResponse);
            }else if (keyCode == BaseNetWork.RESPONSE_CODE.MST_SERVER_TAKE_NORMAL_FREETURN) {
                // TAKE_NORMAL_FREETURN and GET_CURRENT_NORMAL_FREETURN share one payload layout,
                // but each sets the spin count through a different GameLogic method.
                HandleGetCurrentSpin (operationResponse);
            }else if (keyCode == BaseNetWork.RESPONSE_CODE.MST_SERVER_GET_CURRENT_NORMAL_FREETURN) {
                HandleCurrentSpin (operationResponse);
            }else if (keyCode == BaseNetWork.RESPONSE_CODE.MST_SERVER_PLAY_NORMAL_FREETURN) {
                HandlePlaySpin (operationResponse);
            }
        }

		void HandleLoginResponse (OperationResponse operationResponse)
		{
			// The payload is ignored: a login reply handled here only loads the lobby screen.
			LeaveRoom ();
		}

		void HandleJoinGameNormal (OperationResponse operationResponse)
		{
            // The screen switch and the ping are also inside the try. So any cast or JSON failure
            // below shows the CREATE_ROOM_ERROR popup, whose callback calls LeaveRoom.
            try
            {
                // The UI switches to the normal in-game screen and a ping goes out before the
                // payload is parsed. If parsing fails, the player stays on that screen until the
                // popup callback runs.
                Singleton<BackgroundManager>.Instance.Init(UI_SCREEN_CODE.INGAME_NORMAL);
                Singleton<UIManager>.Instance.PopupView.HideLoading();
                ScreenManager.Instance.ShowScreen(SCREEN_CODE.INGAME_NORMAL);
                Singleton<SyncTimeControl>.Instance.SendPing();
                // Key 1 holds one JSON string per actor in the room, key 2 the room JSON, key 3
                // the server sync time and key 4 the main actor's JSON.
                string[] actorInfos = (string[])operationResponse[1];
                string roomInfo = (string)operationResponse[2];
                long syncTime = (long)operationResponse[3];
                string mainData = (string)operationResponse[4];
                // HandleClearInGame runs on the previous room's instance before a fresh GameLogic
                // replaces it.
                if (gameLogic != null)
                {
                    gameLogic.HandleClearInGame();
                    gameLogic = null;
                }
                gameLogic = new GameLogic();

                // The array matches actorInfos one to one, so an empty actor list gives an empty
                // array.
                ActorProperties[] actorProperties = new ActorProperties[actorInfos.Length];
                ActorProperties mainProperties = Newtonsoft.Json.JsonConvert.DeserializeObject<ActorProperties>(mainData);
                RoomProperties roomProperties = Newtonsoft.Json.JsonConvert.DeserializeObject<RoomProperties>(roomInfo);
                for (int i = 0; i < actorInfos.Length; i++)
                {
                    actorProperties[i] = Newtonsoft.Json.JsonConvert.DeserializeObject<ActorProperties>(actorInfos[i]);
                }

                gameLogic.CreateIngameNormal(mainProperties, actorProperties, syncTime, roomProperties);
            }
            catch {
				Singleton<MiniGame.MiniGameManager>.Instance.ShowCommandPopup (MyLocalization.GetText ("CREATE_ROOM_ERROR"), delegate() {
					LeaveRoom ();
				});
			}
		}

		void HandleOtherJoinGameNormal (OperationResponse operationResponse)
		{
			// Key 1 is the joining actor's JSON. gameLogic must already exist from an earlier
			// join.
			string otherInfo = (string)operationResponse [1];

			ActorProperties ap = Newtonsoft.Json.JsonConvert.DeserializeObject<ActorProperties> (otherInfo);
			gameLogic.CreateOtherJoinRoom (ap);
		}

		void HandleLeaveRoom (OperationResponse operationResponse)
		{
			// Key 1 is a long actor key, while the other handlers here identify players by an int
			// id.
			long actorKey = (long)operationResponse [1];
			gameLogic.LeaveRoom (actorKey);
		}

		void HandleOtherExitRoom (OperationResponse operationResponse)
		{
			// The leaving actor arrives as full JSON, not as an id.
			string actorInfo = (string)operationResponse [1];
			ActorProperties ap = Newtonsoft.Json.JsonConvert.DeserializeObject<ActorProperties> (actorInfo);
			gameLogic.OtherExitRoom (ap);
		}

		void HandleCreateFish (OperationResponse operationResponse)
		{
			// Key 1 holds one JSON string per fish, and order is kept, so fishProperties[i] comes
			// from fishDataJson[i].
			string[] fishDataJson = (string[])operationResponse [1];

			FishProperties[] fishProperties = new FishProperties[fishDataJson.Length];

			for (int i = 0; i < fishProperties.Length; i++) {
				fishProperties [i] = Newtonsoft.Json.JsonConvert.DeserializeObject<FishProperties> (fishDataJson [i]);
			}
			gameLogic.CreateFish (fishProperties);
		}

		void HandleFishDeath (OperationResponse operationResponse)
		{
			// The keys are: 1 the fish id as a string, 2 the owner as an int, 3 the death time, 4
			// the hit value, and 5 the balance.
			string fishId = (string)operationResponse [1];
            int ownerId = (int)operationResponse[2];
            long deathTime = (long)operationResponse [3];
			long hitValue = (long)operationResponse [4];
			long balance = (long)operationResponse [5];
			// KillFish receives the fishId field of this FishCollissionData, not the raw string
			// read from key 1.
			FishCollissionData collisionData = new FishCollissionData (fishId);

			gameLogic.KillFish (collisionData.fishId,ownerId, deathTime, hitValue, balance);
		}

		void HandleNotFindFish(OperationResponse operationResponse){
			// Here the fish id is read as an int, while HandleFishDeath reads it as a string.
			int fishId = (int)operationResponse [1];
			gameLogic.NotFindFish (fishId);
		}
			
		void HandleClearSpecialFish(OperationResponse operationResponse){
			int fishId = (int)operationResponse [1];
			gameLogic.ClearSpecialFish (fishId);
		}
		void HandleRemoveJackpot(OperationResponse operationResponse){
			// No parameters are read from this response.
			gameLogic.ClearSpecialFish (100);
		}
		void HandleTakeJackpot(OperationResponse operationResponse){
			// Keys 1 to 5 are the fish id, balance, bullet id, time and pot, passed to TakeJackpot
			// in that order.
			int fishId = (int)operationResponse [1];
			long balance = (long)operationResponse[2];
			int buletId = (int)operationResponse [3];
			long time = (long)operationResponse[4];
			long pot = (long)operationResponse [5];
			gameLogic.TakeJackpot (fishId, balance,buletId,time,pot);

		}
		/// <summary>
		/// Keys 1 to 3 are parallel int arrays of fish ids, per-fish rewards and bullet ids; key 5 is
		/// the player who used the bomb.
		/// </summary>
		void HandleTakeBombFish(OperationResponse operationResponse){
			int[] fishIds = (int[])operationResponse [1];
            int[] rewards = (int[])operationResponse[2];
			int[] buletIds = (int[])operationResponse [3];

			// Key 4 is the event time. Key 6 carries the total reward as its own value, not summed
			// here from the rewards array.
			long time = (long)operationResponse [4];
			int playerUsingID = (int)operationResponse [5];
			long totalReward = (long)operationResponse [6];
			
			gameLogic.TakeBombFish (fishIds,rewards,buletIds, time, playerUsingID,totalReward);

		}
      
        /// <summary>
        /// Each shot reply also tells DorreRixCountTimeInGame that the connection is alive.
        /// </summary>
        void HandleShooting (OperationResponse operationResponse)
		{
			// Key 1 is the shot input as a string, passed as it is to Shooting. Key 2 is the sync
			// time and key 3 the balance.
			string inputData = (string)operationResponse [1];
			long syncTime = (long)operationResponse [2];

			long balance = (long)operationResponse [3];
            DorreRixCountTimeInGame._instance.OnConnect();
            gameLogic.Shooting (inputData, syncTime, balance);


		}		
		void HandleNotifyInGame(OperationResponse operationResponse){
            // Key 1 is the notification JSON.
            string notifyData = (string)operationResponse[1];
            NotifyData notify = Newtonsoft.Json.JsonConvert.DeserializeObject<NotifyData>(notifyData);
            gameLogic.NotifyInGame(notify);
        }
		private void LeaveRoom ()
		{
			// The shared exit path for login replies and failed joins. It only loads the lobby and
			// leaves gameLogic untouched.
			ScreenManager.Instance.LoadScreenLobby ();
		}

		void HandleChatInGame (OperationResponse operationResponse)
		{
			// Chat is dropped unless a game screen is showing. Key 1 is the sender's nickname and
			// key 2 the chat type.
			if (ScreenManager.Instance.currentScreen == SCREEN_CODE.INGAME_BOSS || ScreenManager.Instance.currentScreen == SCREEN_CODE.INGAME_NORMAL) {
				string nickName = (string)operationResponse [1];
				CHAT_TYPE_INGAME typeChat = (CHAT_TYPE_INGAME)operationResponse [2];
				// Only CONTENT carries text in key 3. Any other type reads key 3 as an int emote
				// id and sends it to gameLogic instead of the chat view.
				if (typeChat == CHAT_TYPE_INGAME.CONTENT) {
					string content = (string)operationResponse [3];
                    // The message counts as the player's own when the sender's nickname equals
                    // MainPlayerInfo's.
                    bool self = MainPlayerInfo.Instance.NickName == nickName;
					Singleton<UIManager>.Instance.InGameView.HandleChat (nickName, content, self);
				} else {
					int emoteId = (int)operationResponse [3];
					gameLogic.ChatEmoticon (nickName,emoteId);
				}
			}
		}
		void HandleChangeGun(OperationResponse operationResponse){
			// Keys 1 and 2 are the player id and the new gun id.
			int playerId = (int)operationResponse [1];
			int newGunId = (int)operationResponse [2];
			gameLogic.ChangeGun (playerId, newGunId);
		}

		void HandleUsingItem(OperationResponse operationResponse){
			// Keys 1 and 2 are the owner id and the item id.
			int ownerID = (int)operationResponse [1];
			int itemID = (int)operationResponse [2];
			gameLogic.UsingItem (ownerID,itemID);
		}

		void GetItemInfo(OperationResponse operationResponse){
			string itemInfo = (string)operationResponse [1];
			// Key 1 is the item JSON. TakeItemInfo below reads the same shape, plus a player id at
			// key 2.
			ItemModel itemModel = Newtonsoft.Json.JsonConvert.DeserializeObject<ItemModel> (itemInfo);
			gameLogic.GetItemInfo (itemModel);
		}
		void TakeItemInfo(OperationResponse operationResponse){
			string itemInfo = (string)operationResponse [1];
			int playerId = (int)operationResponse [2];

			ItemModel itemModel = Newtonsoft.Json.JsonConvert.DeserializeObject<ItemModel> (itemInfo);
			gameLogic.TakeItemInfo (itemModel,playerId);
		}
		void HandleConfirmResponce(OperationResponse operationResponse){
			string message = (string)operationResponse [1];
			// Key 2 is cast to CONFIRM_CODE. MiniGameManager shows the message, not gameLogic, so
			// no room is needed.
			CONFIRM_CODE type = (CONFIRM_CODE)operationResponse [2];

			Singleton<MiniGame.MiniGameManager>.Instance.ShowTogetherConfirmMessenge (message, type);
		}

		void HandleUpdateRoomInfoResponce(OperationResponse operationResponse){
			// Keys 1 and 2 hold JSON strings for the players and the fish. Each array is
			// deserialized element by element, and both go to UpdateRoomInfo together.
			string[] playerData = (string[])operationResponse [1];
			string[] fishData = (string[])operationResponse [2];

			ActorProperties[] actorProperties = new ActorProperties[playerData.Length];
			FishProperties[] fishProperties = new FishProperties[fishData.Length];

			for (int i=0; i<actorProperties.Length; i++) {
				actorProperties [i] = Newtonsoft.Json.JsonConvert.DeserializeObject<ActorProperties> (playerData [i]);
			}
			for (int i=0; i<fishProperties.Length; i++) {
				fishProperties[i] = Newtonsoft.Json.JsonConvert.DeserializeObject<FishProperties> (fishData[i]);
			}
			gameLogic.UpdateRoomInfo(actorProperties,fishProperties);
		}

		void HandleClearAllNormalFish(OperationResponse operationResponse){
			// No parameters are read from this response.
			gameLogic.ClearAllNormalFish ();
		}
			
		private void HandleUpdateBalance(OperationResponse operationResponse){
			// Key 1 is the player id and key 2 the new balance.
			int playerId = (int)operationResponse [1];
			long newBalane = (long)operationResponse [2];
			gameLogic.UpdateBalane (playerId, newBalane);
		}

		void HandleGetProfileInfo(OperationResponse operationResponse){
			// Key 2 is a ';'-separated list of fish entries, and each entry goes to
			// ProfileFishModel's constructor.
			string actorInfo = (string)operationResponse[1];
            string actorFish = (string)operationResponse[2];

            ActorProperties ap = Newtonsoft.Json.JsonConvert.DeserializeObject<ActorProperties>(actorInfo);
            ProfileFishModel[] profileFishModel = null;
            // An empty list leaves profileFishModel null, and the popup receives it that way.
            if (actorFish != string.Empty)
                {
                    string[] profileFishArray = actorFish.Split(';');
                    // The array has one slot fewer than the split pieces, so the last piece is
                    // always dropped. "a;b;" splits into ["a","b",""] and gives two models, while
                    // "a;b" gives only one model, for "a".
                    profileFishModel = new ProfileFishModel[profileFishArray.Length-1];
                    for (int i =0;i< profileFishModel.Length;i++)
                    {
                        // Empty pieces leave null entries: "a;;b;" gives models for "a" and "b"
                        // with a null between them.
                        if(profileFishArray[i]!=string.Empty)
                        {
                            profileFishModel[i]= new ProfileFishModel (profileFishArray[i]);  
                        }
                    }
                }
                Singleton<UIManager>.Instance.PopupView.ShowProfilePopup (ap,profileFishModel);
		}

		private void HandleResultSpinMiniPoker(OperationResponse operationResponse){
			// Only key 5 is read, the slot that MiniGameLogicManager reads as the account balance.
			// It goes to UpdateBalane for the main player, whose id is cast to int.
			long delta = (long)operationResponse [5];
			gameLogic.UpdateBalane((int)MainPlayerInfo.Instance.PlayerID,delta);
		}

		private void HandleNotifyCashOut(OperationResponse operationResponse){
			// The message is dropped outside the two game screens. Key 3 is cast to NSP_TYPE.
			if(ScreenManager.Instance.currentScreen == SCREEN_CODE.INGAME_BOSS || ScreenManager.Instance.currentScreen == SCREEN_CODE.INGAME_NORMAL){
				string name = (string)operationResponse [1];
				long balance = (long)operationResponse [2];
				NSP_TYPE nspType = (NSP_TYPE)operationResponse [3];

				Singleton<UIManager>.Instance.InGameView.ShowNotifyCash (name, balance, nspType);
			}
		}

		/// <summary>
		/// This handler and the free-turn and spin handlers below share the same screen check and
		/// drop replies outside the game screens.
		/// </summary>
		private  void HandleCurrentFreeTurn(OperationResponse operationResponse){
			if(ScreenManager.Instance.currentScreen == SCREEN_CODE.INGAME_BOSS || ScreenManager.Instance.currentScreen == SCREEN_CODE.INGAME_NORMAL){
				int numberFree = (int)operationResponse [1];
				gameLogic.UpdateNumberFreeTurn (numberFree);
			}
		}

		private  void HandleGetFreeTurn(OperationResponse operationResponse){
			if(ScreenManager.Instance.currentScreen == SCREEN_CODE.INGAME_BOSS || ScreenManager.Instance.currentScreen == SCREEN_CODE.INGAME_NORMAL){
				int numberFree = (int)operationResponse [1];

				gameLogic.GetFreeTurn (numberFree);
			}
		}

		private void HandlePlayFreeTurn(OperationResponse operationResponse){
			if(ScreenManager.Instance.currentScreen == SCREEN_CODE.INGAME_BOSS || ScreenManager.Instance.currentScreen == SCREEN_CODE.INGAME_NORMAL){
				long reward = (long)operationResponse [1];
				long balance = (long)operationResponse [2];
				int userId = (int)operationResponse [3];
				gameLogic.PlayFreeTurn (reward, balance, userId);
			}
		}

		private void HandleGetCurrentSpin(OperationResponse operationResponse){
			if(ScreenManager.Instance.currentScreen == SCREEN_CODE.INGAME_BOSS || ScreenManager.Instance.currentScreen == SCREEN_CODE.INGAME_NORMAL){
				int numberSpin = (int)operationResponse [1];
				// Key 2 is a long array of rewards. It goes to UpdateListReward after the spin
				// count is applied.
				long[] listReward = (long [])operationResponse [2];
				gameLogic.GetItemSpin (numberSpin);
				gameLogic.UpdateListReward (listReward);
			}
		}

		private void HandleCurrentSpin(OperationResponse operationResponse){
			if(ScreenManager.Instance.currentScreen == SCREEN_CODE.INGAME_BOSS || ScreenManager.Instance.currentScreen == SCREEN_CODE.INGAME_NORMAL){
				int numberSpin = (int)operationResponse [1];
				long[] listReward = (long [])operationResponse [2];
				gameLogic.UpdateNumberSpin (numberSpin);
				gameLogic.UpdateListReward (listReward);
			}
		}

		/// <summary>
		/// Keys 1 to 3 are reward, balance and user id, the same layout as HandlePlayFreeTurn, but
		/// they go to UpdateSpinResult.
		/// </summary>
		private void HandlePlaySpin(OperationResponse operationResponse){
			if(ScreenManager.Instance.currentScreen == SCREEN_CODE.INGAME_BOSS || ScreenManager.Instance.currentScreen == SCREEN_CODE.INGAME_NORMAL){
				long reward = (long)operationResponse [1];
				long balance = (long)operationResponse [2];
				int userId = (int)operationResponse [3];
				gameLogic.UpdateSpinResult (reward,balance,userId);
			}
		}
	}

}
