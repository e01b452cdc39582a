/*
 * NONE is 0 and the default; the other four take 1 to 4.
 */
namespace MyTween
{
    public enum TweenType
    {
        NONE,
        POSITION,
        LOCAL_POSITION,
        ROTATION,
        SCALE
    }
}
