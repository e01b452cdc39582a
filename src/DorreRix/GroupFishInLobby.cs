/*
 * Plays a light clip on the attached Animator at Awake, then picks another light clip at random on
 * each EndTurn call.
 */
using UnityEngine;

namespace DorreRix
{
    public class GroupFishInLobby : MonoBehaviour
    {
        private Animator ani;

        // Use this for initialization
        void Awake()
        {
            ani = transform.GetComponent<Animator>();
            ani.StopPlayback();
            ani.Play("AnimationLight");
        }

        public void EndTurn()
        {
            // The int overload of Random.Range excludes 5, so the pick is 1 to 4: 1 plays
            // AnimationLight, and 2 to 4 play AnimationLight2 to AnimationLight4.
            PlayAnimation(Random.Range(1, 5));
        }

        private void PlayAnimation(int i)
        {
            if (i == 1)
            {
                ani.Play("AnimationLight");
            }
            else
            {
                ani.Play("AnimationLight" + i);
            }
        }
    }
}
