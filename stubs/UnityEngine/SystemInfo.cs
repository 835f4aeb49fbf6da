// Stand-in for Unity's SystemInfo: reports a fixed Android device.
namespace UnityEngine
{
    public sealed class SystemInfo
    {
        // Android's format; the game reads the API level from the three characters after the first '-'.
        public static string operatingSystem => "Android OS 9 / API-28 (PPR1.180610.011/G960NKSU2CRL3)";
    }
}
