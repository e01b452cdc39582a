/*
 * Shows a loading overlay with a "Loading" label whose dots cycle, plus an optional timeout. Show
 * starts a 15-second count and stores a fail callback, and Update calls that callback and then
 * Hide when the count runs out. Hide stops the count and drops the callback, so a hidden popup
 * cannot fire a late timeout. Show and Hide also switch ScreenManager's loading state on and off.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace DorreRix
{
    public class LoadingPopup : BasePopup
    {
        private string[] listText = new string[]
        {
            "Bắn súng càng to, bạn nhận càng được nhiều tiền và có khả năng ăn hũ lớn hơn",
            "Bạn chỉ có thể đăng ký đổi thẻ ở ngoài màn chơi",
            "Chơi game quá 8 tiếng 1 ngày sẽ có hại cho sức khỏe",
            "Bạn có thể xem số lượng cá bắn được trong bàn chơi của bản thân và người khác",
            "Bắn cá bom có thể làm chết được các cá xung quanh",
            "Đăng nhập hàng ngày để trải nghiệm",
            "Các sự kiện hấp dẫn đang chờ bạn !",
            "Săn cá trong game có thể mang lại vật phẩm cho bạn"
        };
        private Text textLoading;
        private Action callBackTimeOut;
        private bool isCountTimeOut;
        private float countTimeOut;
        private float TIMEOUT_LOADING = 15f;
        private int index;
        private float timeChangeText;
        private float TIME_CHANGE_TEXT = 0.5f;

        private void Awake()
        {
            Init();
        }

        private void Init()
        {
            CreateUI();
        }

        private void CreateUI()
        {
            textLoading = Utils.FindChildByName<Text>(gameObject, "Loading");
        }

        public void Show(Action callBackFail = null)
        {
            BaseShow();
            ScreenManager.Instance.ChangeTurnLoading(true);
            isCountTimeOut = true;
            countTimeOut = 0;
            // Clearing first means a callback from an earlier Show never carries over.
            callBackTimeOut = null;
            if (callBackFail != null)
            {
                callBackTimeOut = callBackFail;
            }
            // Moving to the last sibling draws the overlay above the other children of its parent.
            transform.SetAsLastSibling();
        }

        public void Hide()
        {
            BaseHide();
            ScreenManager.Instance.ChangeTurnLoading(false);
            callBackTimeOut = null;
            isCountTimeOut = false;
            countTimeOut = 0;
        }

        private void Update()
        {
            if (isCountTimeOut)
            {
                countTimeOut += Time.deltaTime;
                // The callback runs before Hide because Hide clears callBackTimeOut.
                if (countTimeOut >= TIMEOUT_LOADING)
                {
                    if (callBackTimeOut != null)
                    {
                        callBackTimeOut();
                    }
                    Hide();
                }
            }
            // The dot animation runs every frame, whether or not a timeout is being counted.
            timeChangeText += Time.deltaTime;
            if (timeChangeText > TIME_CHANGE_TEXT)
            {
                timeChangeText = 0;
                // index steps 1, 2, 3, 0 and repeats, so the label goes from one to three dots and
                // back to none, changing roughly every half second.
                if (index >= 3)
                {
                    index = 0;
                }
                else
                {
                    index++;
                }
                ChangeText();
            }
        }

        private void ChangeText()
        {
            textLoading.text = "Loading";
            for (int i = 0;  i < index; i++)
            {
                textLoading.text += ".";
            }
        }
    }
}
