using System;

namespace DorreRix
{
    /// <summary>
    /// The room game.
    /// </summary>
    public class GameLogic
    {
        public void CreateIngameNormal(ActorProperties mainProperties, ActorProperties[] actorProperties, long syncTime, RoomProperties roomProperties) { throw new NotImplementedException("issue 8"); }
        public void CreateOtherJoinRoom(ActorProperties actor) { throw new NotImplementedException("issue 8"); }
        public void OtherExitRoom(ActorProperties actor) { throw new NotImplementedException("issue 8"); }
        public void LeaveRoom(long actorKey) { throw new NotImplementedException("issue 8"); }
        public void HandleClearInGame() { throw new NotImplementedException("issue 8"); }
        public void CreateFish(DorreRixperties[] fishes) { throw new NotImplementedException("issue 8"); }
        public void KillFish(int fishId, int ownerId, long deathTime, long hitValue, long balance) { throw new NotImplementedException("issue 8"); }
        public void NotFindFish(int fishId) { throw new NotImplementedException("issue 8"); }
        public void ClearSpecialFish(int fishId) { throw new NotImplementedException("issue 8"); }
        public void ClearAllNormalFish() { throw new NotImplementedException("issue 8"); }
        public void UpdateRoomInfo(ActorProperties[] actors, DorreRixperties[] fishes) { throw new NotImplementedException("issue 8"); }
        public void Shooting(string inputData, long syncTime, long balance) { throw new NotImplementedException("issue 8"); }
        public void ChangeGun(int playerId, int newGunId) { throw new NotImplementedException("issue 8"); }
        public void UpdateBalane(int playerId, long newBalance) { throw new NotImplementedException("issue 8"); }
        public void ChatEmoticon(string nickName, int emoteId) { throw new NotImplementedException("issue 8"); }
        public void NotifyInGame(NotifyData notify) { throw new NotImplementedException("issue 8"); }
        public void TakeJackpot(int fishId, long balance, int bulletId, long time, long pot) { throw new NotImplementedException("issue 9"); }
        public void TakeBombFish(int[] fishIds, int[] data, int[] bulletIds, long time, int playerUsingId, long pot) { throw new NotImplementedException("issue 9"); }
        public void UsingItem(int ownerId, int itemId) { throw new NotImplementedException("issue 9"); }
        public void GetItemInfo(ItemModel itemModel) { throw new NotImplementedException("issue 9"); }
        public void TakeItemInfo(ItemModel itemModel, int playerId) { throw new NotImplementedException("issue 9"); }
        public void GetFreeTurn(int numberFree) { throw new NotImplementedException("issue 9"); }
        public void UpdateNumberFreeTurn(int numberFree) { throw new NotImplementedException("issue 9"); }
        public void PlayFreeTurn(long stage, long pot, int userId) { throw new NotImplementedException("issue 9"); }
        public void UpdateMainBalance(long balance) { throw new NotImplementedException("issue 9"); }
        public void GetItemSpin(int numberSpin) { throw new NotImplementedException("issue 9"); }
        public void UpdateNumberSpin(int numberSpin) { throw new NotImplementedException("issue 9"); }
        public void UpdateListReward(long[] listReward) { throw new NotImplementedException("issue 9"); }
        public void UpdateSpinResult(long stage, long pot, int userId) { throw new NotImplementedException("issue 9"); }
    }
}
