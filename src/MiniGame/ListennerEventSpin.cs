/*
 * Relays SpinSuccess and ShowTextSuccess to the MiniPokerView on its grandparent transform. The
 * view is looked up on first use and then cached, and Unity's null check makes it look up again if
 * that view is destroyed.
 */
using UnityEngine;

namespace MiniGame
{
    public class ListennerEventSpin : MonoBehaviour
    {
        MiniPokerView miniPoker;
        private MiniPokerView MiniPoker
        {
            get
            {
                if (miniPoker == null)
                {
                    miniPoker = transform.parent.parent.GetComponent<MiniPokerView>();
                }
                return miniPoker;
            }
        }

        public void SpinSuccess()
        {
            MiniPoker.OnSpinSuccess();
        }

        public void ShowTextSuccess()
        {
            MiniPoker.ShowTextSuccess();
        }

    }
}
