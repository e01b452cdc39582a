using System.Collections.Generic;
using System.Linq;
using BaseNetWork;
using DG.Tweening;
using MiniGame;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace DorreRix
{
    /// <summary>
    /// The room game: the players in their seats, the fish on their paths and the bullets, kept in
    /// step with what the server says. One is made for each room joined.
    /// </summary>
    public class GameLogic
    {
        /// <summary>
        /// Seconds between two shots of this player.
        /// </summary>
        public const float SHOT_INTERVAL = 0.3f;
        public const float FISH_RADIUS = 50f;
        /// <summary>
        /// A bomb fish takes the fish this near it along.
        /// </summary>
        public const float BOMB_RADIUS = 300f;
        /// <summary>
        /// The fish types the server clears one by one (ClearSpecialFish); a new wave
        /// (ClearAllNormalFish) leaves them.
        /// </summary>
        public const int BOMB_FISH = 21, JACKPOT_FISH = 22;

        private static readonly Vector3[] SeatPositions = { new Vector3(-320, -320), new Vector3(320, -320), new Vector3(320, 320), new Vector3(-320, 320) };

        private InGameView view;
        private ActorProperties mainPlayer;
        private RoomProperties room;
        private readonly Dictionary<int, ActorProperties> players = new Dictionary<int, ActorProperties>();
        private readonly Dictionary<int, GameObject> seats = new Dictionary<int, GameObject>();
        private readonly Dictionary<int, FishView> fishes = new Dictionary<int, FishView>();
        private int lastBulletId;
        private float nextShotTime;
        private int targetFishId;
        private readonly Dictionary<int, ItemModel> items = new Dictionary<int, ItemModel>();
        private bool isSpeed;
        private bool isTarget;
        private int freeTurns;
        private int spins;
        private long[] spinRewards;

        public void CreateIngameNormal(ActorProperties mainProperties, ActorProperties[] actorProperties, long syncTime, RoomProperties roomProperties)
        {
            view = Singleton<UIManager>.Instance.InGameView;
            view.SetGameLogic(this);
            mainPlayer = mainProperties;
            room = roomProperties;
            Singleton<SyncTimeControl>.Instance.SetServerTime(syncTime);
            AddPlayer(mainProperties);
            foreach (ActorProperties actor in actorProperties)
            {
                AddPlayer(actor);
            }
        }

        public void CreateOtherJoinRoom(ActorProperties actor)
        {
            AddPlayer(actor);
        }

        public void OtherExitRoom(ActorProperties actor)
        {
            RemovePlayer(actor.AccountId);
        }

        /// <summary>
        /// The server has taken this player out of the room: back to the lobby.
        /// </summary>
        public void LeaveRoom(long actorKey)
        {
            HandleClearInGame();
            ScreenManager.Instance.LoadScreenLobby();
        }

        public void HandleClearInGame()
        {
            foreach (int fishId in fishes.Keys.ToList())
            {
                RemoveFish(fishId);
            }
            foreach (int playerId in players.Keys.ToList())
            {
                RemovePlayer(playerId);
            }
        }

        private void AddPlayer(ActorProperties actor)
        {
            GameObject seat = Object.Instantiate(PrefabControl.ActorInfoPrefab, view.Seats);
            seat.name = "Seat" + (actor.Seat + 1);
            seat.transform.localPosition = SeatPositions[actor.Seat];
            Utils.FindChildByName<Text>(seat, "textName").text = actor.NickName;
            Utils.FindChildByName<Button>(seat, "btnInfo").onClick.AddListener(() => SendRequest.MST_Client_Get_Info(new Dictionary<byte, object> { { 1, actor.AccountId } }));
            seat.transform.Find("Emoticon").gameObject.SetActive(false);
            players[actor.AccountId] = actor;
            seats[actor.AccountId] = seat;
            UpdateBalane(actor.AccountId, actor.Balance);
            ChangeGun(actor.AccountId, actor.GunId);
        }

        private void RemovePlayer(int playerId)
        {
            GameObject seat;
            if (seats.TryGetValue(playerId, out seat))
            {
                Object.Destroy(seat);
                seats.Remove(playerId);
                players.Remove(playerId);
            }
        }

        public void CreateFish(FishProperties[] fishes)
        {
            foreach (FishProperties data in fishes)
            {
                if (!this.fishes.ContainsKey(data.FishId))
                {
                    GameObject fish = Object.Instantiate(InGameObjectFactory.Instance.GetFishPrefabByFishType(data.FishType), view.FishLayer);
                    fish.name = "Fish_" + data.FishId;
                    FishView fishView = fish.AddComponent<FishView>();
                    this.fishes[data.FishId] = fishView;
                    fishView.Init(this, data);
                }
            }
        }

        public void RemoveFish(int fishId)
        {
            FishView fish;
            if (fishes.TryGetValue(fishId, out fish))
            {
                fishes.Remove(fishId);
                if (fish != null)
                {
                    Object.Destroy(fish.gameObject);
                }
                if (fishId == targetFishId)
                {
                    targetFishId = 0;
                }
            }
        }

        public FishView GetFish(int fishId)
        {
            FishView fish;
            fishes.TryGetValue(fishId, out fish);
            return fish;
        }

        /// <summary>
        /// The fish within reach of a point; with a fish id, only that fish.
        /// </summary>
        public FishView FishAt(Vector3 point, int fishId = 0)
        {
            return fishes.Values.FirstOrDefault(f => (fishId == 0 || f.data.FishId == fishId) && Vector3.Distance(f.transform.localPosition, point) < FISH_RADIUS);
        }

        /// <summary>
        /// The fish died by ownerId's bullet: its reward goes to that player's seat.
        /// </summary>
        public void KillFish(int fishId, int ownerId, long deathTime, long hitValue, long balance)
        {
            FishView fish = GetFish(fishId);
            if (fish != null)
            {
                ShowReward(fish.transform.localPosition, ownerId, hitValue);
                RemoveFish(fishId);
            }
            UpdateBalane(ownerId, balance);
            AudioManager.Instance.PlayKillFish();
        }

        /// <summary>
        /// The reward rises over the place the fish died, and a coin flies from there to the seat.
        /// </summary>
        private void ShowReward(Vector3 position, int ownerId, long reward)
        {
            GameObject score = Effect(PrefabControl.ScorePrefab, position, 1.5f);
            score.GetComponent<Text>().text = Utils.formatMoney(reward, true);
            score.transform.DOLocalMove(position + new Vector3(0, 60), 1f);
            GameObject coin = Effect(PrefabControl.CoinPrefab, position, 1.2f);
            if (players.ContainsKey(ownerId))
            {
                coin.transform.DOLocalMove(SeatPositions[players[ownerId].Seat], 1f);
            }
        }

        /// <summary>
        /// An effect on the play area, named as its prefab, gone after the seconds given.
        /// </summary>
        private GameObject Effect(GameObject prefab, Vector3 position, float seconds)
        {
            GameObject effect = Object.Instantiate(prefab, view.PlayArea);
            effect.name = prefab.name;
            effect.transform.localPosition = position;
            Object.Destroy(effect, seconds);
            return effect;
        }

        /// <summary>
        /// The server no longer has this fish.
        /// </summary>
        public void NotFindFish(int fishId)
        {
            RemoveFish(fishId);
        }

        public void ClearSpecialFish(int fishId)
        {
            RemoveFish(fishId);
        }

        /// <summary>
        /// A new wave: every fish goes but the bomb and jackpot fish.
        /// </summary>
        public void ClearAllNormalFish()
        {
            foreach (FishView fish in fishes.Values.ToList())
            {
                if (fish.data.FishType != BOMB_FISH && fish.data.FishType != JACKPOT_FISH)
                {
                    RemoveFish(fish.data.FishId);
                }
            }
        }

        /// <summary>
        /// The whole room as the server has it: players and fish it lacks go, those missing here
        /// come.
        /// </summary>
        public void UpdateRoomInfo(ActorProperties[] actors, FishProperties[] fishes)
        {
            foreach (int playerId in players.Keys.ToList())
            {
                if (!actors.Any(a => a.AccountId == playerId))
                {
                    RemovePlayer(playerId);
                }
            }
            foreach (ActorProperties actor in actors)
            {
                if (players.ContainsKey(actor.AccountId))
                {
                    UpdateBalane(actor.AccountId, actor.Balance);
                    ChangeGun(actor.AccountId, actor.GunId);
                }
                else
                {
                    AddPlayer(actor);
                }
            }
            foreach (int fishId in this.fishes.Keys.ToList())
            {
                if (!fishes.Any(f => f.FishId == fishId))
                {
                    RemoveFish(fishId);
                }
            }
            CreateFish(fishes);
        }

        /// <summary>
        /// This player shoots at a point of the play area, at most once each SHOT_INTERVAL (half
        /// that with the speed item) and only while the balance pays for the gun. With the target
        /// item a touch on a fish locks it, and the shots go after the locked fish.
        /// </summary>
        public void Shoot(Vector3 point)
        {
            FishView touched = isTarget ? FishAt(point) : null;
            if (touched != null && touched.data.FishId != targetFishId)
            {
                ClearFishTarget();
                targetFishId = touched.data.FishId;
                Object.Instantiate(PrefabControl.ItemLockFishPrefab, touched.transform).name = "ItemLockFish";
            }
            FishView target = GetFish(targetFishId);
            if (target != null)
            {
                point = target.transform.localPosition;
            }
            if (Time.time < nextShotTime)
            {
                return;
            }
            if (MainPlayerInfo.Instance.InGameBalance < GunPrice(mainPlayer.GunId))
            {
                Singleton<MiniGameManager>.Instance.ShowCommandPopup(MyLocalization.GetText("NOT_ENOUGH_MONEY_SHOOT"));
                return;
            }
            nextShotTime = Time.time + (isSpeed ? SHOT_INTERVAL / 2 : SHOT_INTERVAL);
            ShotModel shot = new ShotModel { BulletId = ++lastBulletId, X = point.x, Y = point.y, FishId = targetFishId };
            SendRequest.MST_Client_Shot_Ingame(new Dictionary<byte, object> { { 1, JsonConvert.SerializeObject(shot) } });
        }

        public void ClearFishTarget()
        {
            FishView target = GetFish(targetFishId);
            if (target != null)
            {
                Object.Destroy(target.transform.Find("ItemLockFish").gameObject);
            }
            targetFishId = 0;
        }

        /// <summary>
        /// A player's shot: the bullet leaves that player's gun, and the balance shown is the one
        /// after paying for it.
        /// </summary>
        public void Shooting(string inputData, long syncTime, long balance)
        {
            ShotModel shot = JsonConvert.DeserializeObject<ShotModel>(inputData);
            UpdateBalane(shot.PlayerId, balance);
            GameObject seat;
            if (!seats.TryGetValue(shot.PlayerId, out seat))
            {
                return;
            }
            Vector3 from = seat.transform.localPosition;
            Vector3 direction = (new Vector3(shot.X, shot.Y) - from).normalized;
            seat.transform.Find("Gun").localEulerAngles = new Vector3(0, 0, Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg - 90);
            GameObject bullet = Object.Instantiate(InGameObjectFactory.Instance.GetBulletPrefabByBulletType(shot.GunId), view.BulletLayer);
            bullet.name = "Bullet_" + shot.PlayerId + "_" + shot.BulletId;
            bullet.transform.localPosition = from;
            bullet.AddComponent<BulletView>().Init(this, shot, direction);
        }

        /// <summary>
        /// A bullet met a fish: this player's own bullets tell the server, which decides the catch.
        /// </summary>
        public void BulletHit(BulletView bullet, FishView fish)
        {
            Object.Destroy(bullet.gameObject);
            if (bullet.shot.PlayerId != mainPlayer.AccountId)
            {
                return;
            }
            Dictionary<byte, object> hit = new Dictionary<byte, object> { { 1, fish.data.FishId }, { 2, bullet.shot.BulletId } };
            if (fish.data.FishType == BOMB_FISH)
            {
                hit[3] = fishes.Values.Where(f => f != fish && Vector3.Distance(f.transform.localPosition, fish.transform.localPosition) < BOMB_RADIUS).Select(f => f.data.FishId).ToArray();
                SendRequest.MST_Client_Shooting_Bomb_Fish(hit);
            }
            else if (fish.data.FishType == JACKPOT_FISH)
            {
                SendRequest.MST_Client_Shooting_Jackpot(hit);
            }
            else
            {
                SendRequest.MST_Client_Fish_Collision(hit);
            }
        }

        /// <summary>
        /// The price of a bullet of the gun in this room.
        /// </summary>
        public long GunPrice(int gunId)
        {
            return GameConfigServer.Instance.GunsOfRoom(room.RoomType)[gunId - 1].BulletPrice;
        }

        /// <summary>
        /// Asks for the next gun up (step 1) or down (step -1), going round the room's guns.
        /// </summary>
        public void SendChangeGun(int step)
        {
            int count = GameConfigServer.Instance.GunsOfRoom(room.RoomType).Length;
            int gunId = (mainPlayer.GunId - 1 + step + count) % count + 1;
            SendRequest.MST_Client_Change_Gun(new Dictionary<byte, object> { { 1, gunId } });
        }

        public void ChangeGun(int playerId, int newGunId)
        {
            GameObject seat;
            if (!seats.TryGetValue(playerId, out seat))
            {
                return;
            }
            players[playerId].GunId = newGunId;
            if (playerId == mainPlayer.AccountId)
            {
                view.ShowJackpotRate(JackpotManager.Instance.JackpotTakeRatePerGun(newGunId));
            }
            Utils.FindChildByName<Image>(seat, "Gun").sprite = PrefabControl.ImageBullet(newGunId);
            Utils.FindChildByName<Text>(seat, "Gun/textPrice").text = Utils.formatMoney(GunPrice(newGunId));
        }

        /// <summary>
        /// A seat's balance; this player's is kept for the lobby too.
        /// </summary>
        public void UpdateBalane(int playerId, long newBalance)
        {
            if (playerId == MainPlayerInfo.Instance.PlayerID)
            {
                MainPlayerInfo.Instance.InGameBalance = newBalance;
            }
            GameObject seat;
            if (seats.TryGetValue(playerId, out seat))
            {
                players[playerId].Balance = newBalance;
                Utils.FindChildByName<Text>(seat, "textBalance").text = Utils.formatMoney(newBalance);
            }
        }

        /// <summary>
        /// The emoticon shows over the player's seat for a while.
        /// </summary>
        public void ChatEmoticon(string nickName, int emoteId)
        {
            ActorProperties actor = players.Values.FirstOrDefault(p => p.NickName == nickName);
            if (actor == null)
            {
                return;
            }
            Image emoticon = Utils.FindChildByName<Image>(seats[actor.AccountId], "Emoticon");
            emoticon.sprite = PrefabControl.ChatInGameSprite(emoteId);
            emoticon.gameObject.SetActive(true);
            view.HideLater(emoticon.gameObject, 3f);
        }

        /// <summary>
        /// Server notices go into the room's chat; an admin notice carries its text in NickName.
        /// </summary>
        public void NotifyInGame(NotifyData notify)
        {
            NOTIFICATION_TYPE type = (NOTIFICATION_TYPE)notify.NoticationType;
            if (type == NOTIFICATION_TYPE.ADMIN)
            {
                view.ChatInGame.ShowMessengerAdmin(MyLocalization.GetText("ADMIN"), notify.NickName, type);
            }
            else
            {
                view.ChatInGame.ShowMessengerNotify(notify.NickName, notify.Reward, type);
            }
        }

        /// <summary>
        /// This player caught the jackpot fish and won pot; balance is the one after.
        /// </summary>
        public void TakeJackpot(int fishId, long balance, int bulletId, long time, long pot)
        {
            RemoveFish(fishId);
            GameObject effect = Effect(PrefabControl.KillJackpotPrefab, Vector3.zero, 3f);
            Utils.FindChildByName<Text>(effect, "textValue").text = Utils.formatMoney(pot);
            AudioManager.Instance.PlayMegaWin();
            UpdateBalane(mainPlayer.AccountId, balance);
        }

        /// <summary>
        /// A bomb fish went off: the fish of fishIds die, each paying its reward to playerUsingId,
        /// totalReward in all.
        /// </summary>
        public void TakeBombFish(int[] fishIds, int[] rewards, int[] bulletIds, long time, int playerUsingId, long totalReward)
        {
            for (int i = 0; i < fishIds.Length; i++)
            {
                FishView fish = GetFish(fishIds[i]);
                if (fish != null)
                {
                    bool bomb = fish.data.FishType == BOMB_FISH;
                    Effect(bomb ? PrefabControl.BoomPrefab : PrefabControl.BoomNormalPrefab, fish.transform.localPosition, 1.5f);
                    ShowReward(fish.transform.localPosition, playerUsingId, rewards[i]);
                    RemoveFish(fishIds[i]);
                }
            }
            AudioManager.Instance.PlayFishBoomSound();
            ActorProperties player;
            if (players.TryGetValue(playerUsingId, out player))
            {
                UpdateBalane(playerUsingId, player.Balance + totalReward);
            }
        }

        /// <summary>
        /// The item button: an item at hand is used; auto fire in use is turned on or off.
        /// </summary>
        public void ClickItem(ITEM_TYPE itemType)
        {
            ItemModel item;
            if (!items.TryGetValue((int)itemType, out item))
            {
                return;
            }
            if (item.State == (int)STATE_ITEM.USED && itemType == ITEM_TYPE.AUTO)
            {
                SetAuto(!view.IsAutoShown());
            }
            else if (item.State == (int)STATE_ITEM.NONE && item.Number > 0)
            {
                SendRequest.MST_Client_Use_Item(new Dictionary<byte, object> { { 1, item.ItemId } });
            }
        }

        private void SetAuto(bool isAuto)
        {
            TouchManager.Instance.ChangeAuto(isAuto);
            if (isAuto)
            {
                view.ShowUIAuto();
            }
            else
            {
                view.HideUIAuto();
            }
        }

        /// <summary>
        /// A player used an item; this player's own starts working.
        /// </summary>
        public void UsingItem(int ownerId, int itemId)
        {
            if (ownerId != mainPlayer.AccountId)
            {
                return;
            }
            if (itemId == (int)ITEM_TYPE.AUTO)
            {
                SetAuto(true);
            }
            else if (itemId == (int)ITEM_TYPE.SPEED)
            {
                isSpeed = true;
            }
            else
            {
                isTarget = true;
            }
        }

        /// <summary>
        /// The server's word on one of this player's items; an item no longer in use stops.
        /// </summary>
        public void GetItemInfo(ItemModel itemModel)
        {
            items[itemModel.ItemId] = itemModel;
            view.ShowItem(itemModel);
            if (itemModel.State == (int)STATE_ITEM.USED)
            {
                return;
            }
            if (itemModel.ItemId == (int)ITEM_TYPE.AUTO)
            {
                SetAuto(false);
            }
            else if (itemModel.ItemId == (int)ITEM_TYPE.SPEED)
            {
                isSpeed = false;
            }
            else
            {
                isTarget = false;
                ClearFishTarget();
            }
        }

        /// <summary>
        /// A player won an item by a catch.
        /// </summary>
        public void TakeItemInfo(ItemModel itemModel, int playerId)
        {
            if (playerId == mainPlayer.AccountId)
            {
                GetItemInfo(itemModel);
            }
        }

        public void GetFreeTurn(int numberFree)
        {
            freeTurns = numberFree;
            view.FreeTurn.GetFreeTurn(numberFree);
        }

        public void UpdateNumberFreeTurn(int numberFree)
        {
            freeTurns = numberFree;
            view.FreeTurn.UpdateNumberFreeTurn(numberFree);
        }

        /// <summary>
        /// A free turn played: reward is the gold it won and balance the balance after, which is
        /// shown once the envelope is opened.
        /// </summary>
        public void PlayFreeTurn(long reward, long balance, int userId)
        {
            freeTurns--;
            view.FreeTurn.PlayFreeTurn(this, reward, balance, freeTurns);
        }

        public void UpdateMainBalance(long balance)
        {
            UpdateBalane(mainPlayer.AccountId, balance);
        }

        public void GetItemSpin(int numberSpin)
        {
            UpdateNumberSpin(numberSpin);
        }

        public void UpdateNumberSpin(int numberSpin)
        {
            spins = numberSpin;
            view.ShowSpins(numberSpin);
        }

        public void UpdateListReward(long[] listReward)
        {
            spinRewards = listReward;
        }

        /// <summary>
        /// The lucky wheel, with the rewards it can give and the spins left.
        /// </summary>
        public void ShowLuckySpin()
        {
            Singleton<UIManager>.Instance.PopupView.LuckySpin.Show(spinRewards, spins);
        }

        /// <summary>
        /// A spin played: reward is the gold it won and balance the balance after, shown when the
        /// wheel stops.
        /// </summary>
        public void UpdateSpinResult(long reward, long balance, int userId)
        {
            UpdateNumberSpin(spins - 1);
            Singleton<UIManager>.Instance.PopupView.LuckySpin.PlaySpin(reward, spins, () => UpdateMainBalance(balance));
        }
    }
}
