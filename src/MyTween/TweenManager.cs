/*
 * Plays a single DOTween tween on a transform. It first snaps the transform to the start value,
 * then tweens it to the end value with the given delay and ease. POSITION works in world space,
 * ROTATION on local Euler angles and SCALE on local scale. Any other type moves the local
 * position.
 */
using DG.Tweening;
using UnityEngine;

namespace MyTween
{
    /// <summary>
    /// Plays one tween of a transform: its position, local position, rotation or scale goes from
    /// one value to another.
    /// </summary>
    public class TweenManager : MonoBehaviour
    {
        public static TweenManager Instance;

        private void Awake()
        {
            Instance = this;
        }

        public void PlayTween(Transform target, TweenType type, float delay, Vector3 from, Vector3 to, float duration, float loopDelay, Ease ease, bool isLoop, bool isRelative)
        {
            Tweener tween;
            switch (type)
            {
                case TweenType.POSITION:
                    // The start value is set before the tween is made, so the tween runs from it
                    // rather than from wherever the target was.
                    target.position = from;
                    tween = target.DOMove(to, duration);
                    break;
                case TweenType.ROTATION:
                    target.localEulerAngles = from;
                    tween = target.DOLocalRotate(to, duration);
                    break;
                case TweenType.SCALE:
                    target.localScale = from;
                    tween = target.DOScale(to, duration);
                    break;
                default:
                    target.localPosition = from;
                    tween = target.DOLocalMove(to, duration);
                    break;
            }
            // The delay is set after the start value has been applied, so the target waits at from
            // for the whole delay.
            tween.SetDelay(delay).SetEase(ease);
        }
    }
}
