// Stand-in for the clipboard plug-in (UtilClipboard.UniClipboard): the text is kept in memory,
// since this machine has no system clipboard.
namespace UtilClipboard
{
    public static class UniClipboard
    {
        static string text = string.Empty;

        public static string GetText() { return text; }

        public static void SetText(string value) { text = value ?? string.Empty; }
    }
}
