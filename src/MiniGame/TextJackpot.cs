using DorreRix;
using UnityEngine;
using UnityEngine.UI;

namespace MiniGame
{
    /// <summary>
    /// A money label that counts from the value it shows to a new one instead of jumping to it.
    /// </summary>
    public class TextJackpot : MonoBehaviour
    {
        private long value;
        private long from;
        private long to;
        private float time;
        private float duration;
        private bool isCounting;

        /// <summary>
        /// Counts to value in duration / speed seconds, starting after delay seconds.
        /// </summary>
        public void StartIncreaseTo(long value, float speed = 1, float delay = 0, float duration = 1)
        {
            from = this.value;
            to = value;
            time = -delay;
            this.duration = duration / speed;
            isCounting = true;
        }

        /// <summary>
        /// Blank, and the next count starts from 0.
        /// </summary>
        public void SetToNull()
        {
            isCounting = false;
            value = 0;
            GetComponent<Text>().text = string.Empty;
        }

        private void Update()
        {
            if (!isCounting)
            {
                return;
            }
            time += Time.deltaTime;
            if (time < 0)
            {
                return;
            }
            isCounting = time < duration;
            value = isCounting ? from + (long)((to - from) * (double)(time / duration)) : to;
            GetComponent<Text>().text = Utils.formatMoney(value);
        }
    }
}
