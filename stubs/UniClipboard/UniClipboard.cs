// Stand-in for the UniClipboard plugin: a process-wide clipboard text.
public static class UniClipboard
{
    static string text = string.Empty;

    public static void SetText(string value) { text = value; }

    public static string GetText() { return text; }
}
