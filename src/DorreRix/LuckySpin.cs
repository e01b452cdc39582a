/*
 * Runs a prize wheel. Show fills 24 labels from a reward list, and ClickSpin sends a free-turn
 * request with a 10-second guard against resending. PlaySpin takes the server's win amount, picks
 * the matching cell and a target angle, and fires the animator's Start trigger. The public
 * ChangeRotation, CheckRotation, PlayEffect and EndEffect step the animator through its Rotation,
 * End and Effect triggers, and eventAfter runs once the sequence finishes or the popup is reset.
 * While isPlay is set, both new spins and closing are ignored.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DorreRix
{
    public class LuckySpin : BasePopup
    {
        private Image imgCircle;
        private Button btnSpin;
        private Animator anim;
        private Button btnClose;
        private bool isPlay;
        private float TIME_FAKE = 3;
        private int indexRotation;
        private bool fakeAngle;
        private int angle;
        private float rotationProgress;
        private Text[] listTextValue;
        private long[] listReward;
        private Text textValueWin;
        private GameObject effectObj;
        private Text textNumberSpin;
        private System.Action eventAfter;
        private bool isPlayEffect;
        private float timeCheckSend;
        private float TIME_AFTER_SEND = 10f;

        private void Awake()
        {
            imgCircle = Utils.FindChildByName<Image>(gameObject, "circle/Image");
            btnSpin = Utils.FindChildByName<Button>(gameObject, "btnSpin");
            btnSpin.onClick.AddListener(ClickSpin);
            btnClose = Utils.FindChildByName<Button>(gameObject, "btnClose");
            btnClose.onClick.AddListener(Hide);
            anim = transform.GetComponent<Animator>();
            // 24 labels at 15 degrees each cover a full 360-degree wheel.
            listTextValue = new Text[24];
            for (int i = 0; i < listTextValue.Length; i++)
            {
                listTextValue[i] = Utils.FindChildByName<Text>(gameObject, "circle/Image/listText/value" + (i + 1));
            }
            textValueWin = Utils.FindChildByName<Text>(gameObject, "Effect/Image/Text");
            effectObj = transform.Find("Effect").gameObject;
            textNumberSpin = Utils.FindChildByName<Text>(gameObject, "boxNumber/number");
        }

        public void Show(long[] listResult, int numberSpin)
        {
            SetValueResult(listResult);
            textNumberSpin.text = numberSpin.ToString();
            base.BaseShow();
        }

        public void Hide()
        {
            // Closing is refused while a spin sequence is running.
            if (isPlay)
                return;
            Reset();
            base.BaseHide();
        }

        private void ClickSpin()
        {
            if (isPlay)
                return;
            // Blocks repeat clicks for TIME_AFTER_SEND seconds after a request; Update counts it
            // down.
            if (timeCheckSend > 0)
                return;
            timeCheckSend = TIME_AFTER_SEND;
            SendSpin();
        }

        private void SendSpin()
        {
            Dictionary<byte, object> data = new Dictionary<byte, object>();
            BaseNetWork.SendRequest.MST_Client_Play_Normal_FreeTurn(data);
        }

        public void PlaySpin(long winBalance, int numberSpin, System.Action action)
        {
            SetCellWin(winBalance);
            if (eventAfter != null)
            {
                eventAfter = null;
            }
            textNumberSpin.text = numberSpin.ToString();
            eventAfter = action;
            isPlay = true;
            // The reply has arrived, so the resend guard is cleared at once.
            timeCheckSend = 0;
            // CheckRotation counts this down, and its fifth call fires the End trigger.
            indexRotation = 5;
            anim.SetTrigger("Start");
        }

        public void ChangeRotation()
        {
            anim.SetTrigger("Rotation");
        }

        public void CheckRotation()
        {
            indexRotation--;
            if (indexRotation <= 0)
            {
                PlayEndRotation();
            }
        }

        private void PlayEndRotation()
        {
            anim.SetTrigger("End");
        }

        public void PlayEffect()
        {
            // With no win, the sequence ends here and the callback runs; with a win, the Effect
            // trigger plays and EndEffect finishes it.
            if (!isPlayEffect)
            {
                isPlay = false;
                if (eventAfter != null)
                {
                    eventAfter();
                    eventAfter = null;
                }
            }
            else
            {
                anim.SetTrigger("Effect");
            }
        }

        public void EndEffect()
        {
            isPlay = false;
            if (eventAfter != null)
            {
                eventAfter();
                eventAfter = null;
            }
        }

        /// <summary>
        /// A pending callback is still run when the popup closes, so whoever started the spin is
        /// not left waiting.
        /// </summary>
        private void Reset()
        {
            isPlay = false;
            if (eventAfter != null)
            {
                eventAfter();
                eventAfter = null;
            }
            effectObj.SetActive(false);
        }

        private void SetValueResult(long[] listResult)
        {
            for (int i = 0; i < listTextValue.Length; i++)
            {
                // A shorter reward list repeats around the wheel; with 8 rewards, label 9 shows
                // reward 0 again.
                listTextValue[i].text = Utils.formatMoney2(listResult[i % listResult.Length]);
            }
            listReward = listResult;
        }

        private void SetCellWin(long valueWin)
        {
            int index = 0;
            // Takes the last cell whose reward equals valueWin, and cell 0 when none does.
            for (int i = 0; i < listReward.Length; i++)
            {
                if (listReward[i] == valueWin)
                {
                    index = i;
                }
            }
            listTextValue[index].text = Utils.formatMoney2(valueWin);
            textValueWin.text = Utils.formatMoney2(valueWin);
            // The integer overload excludes the upper bound, so the offset is 1 to 9 degrees and
            // stays inside the 15-degree cell.
            int range = Random.Range(1, 10);
            // Example: cell 3 gives an angle between 46 and 54 degrees.
            angle = range + 15 * index;
            rotationProgress = 0;
            fakeAngle = true;
            // effect
            if (valueWin > 0)
            {
                isPlayEffect = true;
            }
            else
            {
                isPlayEffect = false;
            }
        }

        private void Update()
        {
            if (fakeAngle)
            {
                // rotationProgress rises from 0 to 1 over TIME_FAKE seconds, driving the lerp toward the
                // target angle.
                rotationProgress += Time.deltaTime / TIME_FAKE;
                if (rotationProgress >= 1)
                {
                    fakeAngle = false;
                }
                // rotationProgress reaches 1 after TIME_FAKE seconds, at which point the lerp
                // returns angle exactly and the rotation stops updating.
                imgCircle.transform.localEulerAngles = new Vector3(0, 0, Mathf.Lerp(imgCircle.transform.localRotation.z, angle, rotationProgress));
            }
            if (timeCheckSend > 0)
                timeCheckSend -= Time.deltaTime;
        }
    }
}
