/*
 * Animates one selectable envelope. Awake caches its child objects once. PlaySelect shows a money
 * amount, fires the "select" animation and runs a timed coroutine that lights the effects only for
 * a positive amount before calling back, while PlayHide fires the "no" animation for envelopes
 * that were not chosen. Reset puts the envelope back to the pose in startPos and startEuler and to
 * its closed look, so the same object can be used again next round.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace DorreRix
{
    public class CardEnvelopeView : MonoBehaviour
    {
        private Text gold;
        private long goldValue;
        private GameObject light;
        private GameObject effect;
        private ParticleSystem particle;
        private Animator animator;
        private Image gift;
        private Image bag;
        private UnityAction callBack;
        public Vector3 startPos;
        public Vector3 startEuler;

        void Awake()
        {
            CreateReference();
        }

        /// <summary>
        /// The children "Light" and "Effect" must exist, because .gameObject is read straight off
        /// each Find result; the other lookups go through Utils.FindChildByName with
        /// slash-separated child paths.
        /// </summary>
        private void CreateReference()
        {
            light = transform.Find("Light").gameObject;
            effect = transform.Find("Effect").gameObject;
            gold = Utils.FindChildByName<Text>(gameObject, "Text");
            particle = Utils.FindChildByName<ParticleSystem>(gameObject, "Effect/Particle");
            gift = Utils.FindChildByName<Image>(gameObject, "Envelope");
            bag = Utils.FindChildByName<Image>(gameObject, "Image");
            animator = GetComponent<Animator>();
        }

        public void PlayHide()
        {
            animator.SetTrigger("no");
        }

        /// <summary>
        /// The amount is stored for OpenGift and formatted into the label before the animation
        /// starts, so the text is already set when the envelope opens.
        /// </summary>
        public void PlaySelect(long goldValue, UnityAction completeDelegate)
        {
            this.goldValue = goldValue;
            callBack = completeDelegate;
            gold.text = Utils.formatMoney(goldValue, false);
            animator.SetTrigger("select");
            StartCoroutine(OpenGift());
        }

        /// <summary>
        /// Timeline: 1.5 seconds after selection the light, particle and effect switch on only when
        /// goldValue &gt; 0 (zero or less turns light and effect off). Then, 0.3 seconds later, the
        /// particle stops looping and callBack runs, about 1.8 seconds after PlaySelect.
        /// </summary>
        private IEnumerator OpenGift()
        {
            yield return new WaitForSeconds(1.5f);
            if (goldValue > 0)
            {
                light.SetActive(true);
                particle.gameObject.SetActive(true);
                particle.loop = true;
                effect.SetActive(true);
            }
            else
            {
                light.SetActive(false);
                effect.SetActive(false);
            }
            yield return new WaitForSeconds(0.3f);
            particle.loop = false;
            callBack();
        }

        public void Reset()
        {
            // particle doubles as a sign that CreateReference has run; until it is set, Reset
            // changes nothing.
            if (particle != null)
            {
                particle.gameObject.SetActive(false);
                transform.localPosition = startPos;
                transform.localEulerAngles = startEuler;
                light.SetActive(false);
                gold.gameObject.SetActive(false);
                gift.gameObject.SetActive(true);
                bag.gameObject.SetActive(false);
                gift.color = Color.white;
            }
        }
    }
}
