/*
 * None is 0 and the default; Ready, Busy and Maintain follow as 1 to 3.
 */
using System.Reflection;

namespace DorreRix.Login
{
    [Obfuscation(Feature = "renaming", Exclude = true)]
    public enum EServerStatus
    {
        None,
        Ready,
        Busy,
        Maintain
    }
}
