/*
 * Shows a blocking loading popup that closes itself after a fixed time. Show turns the screen's
 * loading state on, resets the timer and stores an optional callback. Update counts elapsed time
 * while counting is on; on timeout it runs the callback once and calls Hide. Hide turns the
 * loading state off, stops the count and clears the callback.
 */
using System;

namespace DorreRix
{
    public class MiniLoadingPopup : BasePopup
    {
        private Action callBackTimeOut;
        /// <summary>
        /// Seconds before the timeout fires; a second Show restarts the count from zero.
        /// </summary>
        private float TIMEOUT_LOADING = 15f;
        private bool isCountTimeOut;
        private float countTimeOut;

        public void Show(Action callBackFail = null)
        {
            this.BaseShow();
            ScreenManager.Instance.ChangeTurnLoading(true);

            isCountTimeOut = true;
            countTimeOut = 0;
            callBackTimeOut = null;

            if (callBackFail != null)
            {
                callBackTimeOut = callBackFail;
            }

            this.transform.SetAsLastSibling();
        }

        public void Hide()
        {
            this.BaseHide();
            ScreenManager.Instance.ChangeTurnLoading(false);

            this.callBackTimeOut = null;
            isCountTimeOut = false;
            countTimeOut = 0;
        }

        /// <summary>
        /// The timer adds Time.deltaTime, so it follows Time.timeScale.
        /// </summary>
        void Update()
        {
            if (this.isCountTimeOut)
            {
                countTimeOut += UnityEngine.Time.deltaTime;

                if (countTimeOut >= TIMEOUT_LOADING)
                {
                    if (callBackTimeOut != null)
                    {
                        // Runs before Hide, because Hide clears the stored callback.
                        callBackTimeOut();
                    }
                    this.Hide();
                }    
            }
        }
    }
}
