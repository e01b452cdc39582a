/*
 * NONE is 0 and the default; TEST, ALPHA and REAL take 1 to 3.
 */
namespace DorreRix.configScene
{
    public enum BUILD_TYPE
    {
        NONE,
        TEST,
        ALPHA,
        REAL,
    }
}
