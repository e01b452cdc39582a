/*
 * Routes mini-game server responses to the mini poker and mini slot views inside the lobby view,
 * using the code stored under the CTP_TAG parameter key. Each handler casts numbered parameters to
 * fixed types and passes them straight to a view. Codes not listed in the dispatch are ignored.
 * The class keeps no state beyond its lazily created singleton.
 */
using ExitGames.Client.Photon;
namespace MiniGame
{
	public class MiniGameLogicManager
	{

		private MiniGameLogicManager ()
		{
		}

		private static MiniGameLogicManager inst;

		/// <summary>
		/// The instance is created on first access. The private constructor leaves Instance as the
		/// only way to get one.
		/// </summary>
		public static MiniGameLogicManager Instance {
			get {
				if (inst == null) {
					inst = new MiniGameLogicManager ();
				}
				return inst;
			}
		}


		public void MiniGameHandleResponse(OperationResponse operationResponse){
            BaseNetWork.RESPONSE_CODE keyCode = (BaseNetWork.RESPONSE_CODE)operationResponse[(byte)BaseNetWork.RESPONSE_CODE.CTP_TAG];
            // InGameLogicManager also handles this code, reading only key 5 of it.
            if (keyCode == BaseNetWork.RESPONSE_CODE.MST_SERVER_MINIPOKER_SPIN_RESPONSE)
            {
                HandleResultSpinMiniPoker(operationResponse);
            }
            else if (keyCode == BaseNetWork.RESPONSE_CODE.MST_SERVER_MINISLOT_PLAY_SPIN)
            {
                HandleResultSpinMioniSlot(operationResponse);
            } else if (keyCode == BaseNetWork.RESPONSE_CODE.MST_SERVER_MINISLOT_JACKPOT_INFO) {
                HandleJackpotMiniSlot(operationResponse);
            } else if (keyCode == BaseNetWork.RESPONSE_CODE.MST_SERVER_MINIPOKER_JACKPOT_INFO) {
                HandleJackpotMiniPoker(operationResponse);
            }else if (keyCode == BaseNetWork.RESPONSE_CODE.MST_SERVER_MINIPOKER_HISTORY) {
                HandleMiniPokerHistory(operationResponse);
            }else if (keyCode == BaseNetWork.RESPONSE_CODE.MST_SERVER_MINISLOT_HISTORY) {
                HandleMiniSlotHistory(operationResponse);
            }
        }

        /// <summary>
        /// Key 1 holds the card strings, key 3 the win, key 4 the room's jackpot and key 5 the new
        /// balance. The view receives the jackpot before winValue, which is not the key order.
        /// </summary>
        private void HandleResultSpinMiniPoker(OperationResponse operationResponse)
        {
            // The card strings and the CARD_RESULT_TYPE from key 2 go to the view unchanged.
            string[] result = (string[])operationResponse[1];
            CARD_RESULT_TYPE typeResult = (CARD_RESULT_TYPE)operationResponse[2];
            long winValue = (long)operationResponse[3];
            long jackpotValue = (long)operationResponse[4];
            long accountBalance = (long)operationResponse[5];
            Singleton<DorreRix.UIManager>.Instance.LobbyView.MiniPokerView.OnGetResult(result, typeResult, jackpotValue, winValue, accountBalance);
        }

        /// <summary>
        /// Key 1, the room, is read but not passed on; key 7 tells whether the spin took the jackpot
        /// and key 8 is the new balance.
        /// </summary>
        private void HandleResultSpinMioniSlot(OperationResponse operationResponse)
        {
            int room = (int)operationResponse[1];
            string[] items = (string[])operationResponse[2];
            int[] result = (int[])operationResponse[3];
            long totalBet = (long)operationResponse[4];
            long totalPrize = (long)operationResponse[5];
            long jackpotValue = (long)operationResponse[6];
            bool isJackpot = (bool)operationResponse[7];
            long accountBalance = (long)operationResponse[8];
            Singleton<DorreRix.UIManager>.Instance.LobbyView.MiniSlotView.OnGetResult(items, result, totalBet, totalPrize, jackpotValue, isJackpot, accountBalance);
        }

        void HandleJackpotMiniSlot(OperationResponse operationResponse){
            // Key 1 is a string array of jackpot entries, passed on unchanged. The poker handler
            // below uses the same layout.
            string[] jackpots = (string[])operationResponse[1];
            Singleton<DorreRix.UIManager>.Instance.LobbyView.MiniSlotView.UpdateJackpot(jackpots);
        }
        void HandleJackpotMiniPoker(OperationResponse operationResponse){
            string[] jackpots = (string[])operationResponse[1];
            Singleton<DorreRix.UIManager>.Instance.LobbyView.MiniPokerView.UpdateJackpot(jackpots);
        }

        void HandleMiniSlotHistory(OperationResponse operationResponse){
            // Key 1 is a string array of history entries, passed on unchanged. The poker handler
            // below uses the same layout for its own view.
            string[] histories = (string[])operationResponse[1];
            Singleton<DorreRix.UIManager>.Instance.LobbyView.MiniSlotView.UpdateHistory(histories);
        }
        void HandleMiniPokerHistory(OperationResponse operationResponse){
            string[] histories = (string[])operationResponse[1];
            Singleton<DorreRix.UIManager>.Instance.LobbyView.MiniPokerView.UpdateHistory(histories);
        }


    }
}
