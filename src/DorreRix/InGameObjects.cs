using UnityEngine;

namespace DorreRix
{
    /// <summary>
    /// A fish on its path: its place follows the server time, and it is gone at the path's end.
    /// </summary>
    public class FishView : MonoBehaviour
    {
        public FishProperties data;
        private GameLogic gameLogic;

        public void Init(GameLogic gameLogic, FishProperties data)
        {
            this.gameLogic = gameLogic;
            this.data = data;
            Move();
        }

        private void Update()
        {
            Move();
        }

        private void Move()
        {
            float time = (Singleton<SyncTimeControl>.Instance.ServerTime - data.CreateTime) / (float)data.LiveTime;
            if (time >= 1)
            {
                gameLogic.RemoveFish(data.FishId);
                return;
            }
            // The path is cut into equal-time legs between its points.
            int legs = data.Path.Length / 2 - 1;
            float along = Mathf.Clamp01(time) * legs;
            int leg = Mathf.Min((int)along, legs - 1);
            Vector3 from = new Vector3(data.Path[leg * 2], data.Path[leg * 2 + 1]);
            Vector3 to = new Vector3(data.Path[leg * 2 + 2], data.Path[leg * 2 + 3]);
            transform.localPosition = Vector3.Lerp(from, to, along - leg);
        }
    }

    /// <summary>
    /// A bullet flying from its gun: it meets the first fish in its way (only the locked fish,
    /// which it follows, when it has one) and is gone past the edge of the play area.
    /// </summary>
    public class BulletView : MonoBehaviour
    {
        public const float SPEED = 1200f;

        public ShotModel shot;
        private GameLogic gameLogic;
        private Vector3 direction;

        public void Init(GameLogic gameLogic, ShotModel shot, Vector3 direction)
        {
            this.gameLogic = gameLogic;
            this.shot = shot;
            this.direction = direction;
        }

        private void Update()
        {
            FishView target = gameLogic.GetFish(shot.FishId);
            if (target != null)
            {
                direction = (target.transform.localPosition - transform.localPosition).normalized;
            }
            transform.localPosition += direction * SPEED * Time.deltaTime;
            FishView fish = gameLogic.FishAt(transform.localPosition, shot.FishId);
            if (fish != null)
            {
                gameLogic.BulletHit(this, fish);
            }
            else if (Mathf.Abs(transform.localPosition.x) > 700 || Mathf.Abs(transform.localPosition.y) > 400)
            {
                Destroy(gameObject);
            }
        }
    }
}
