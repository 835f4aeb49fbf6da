// Stand-in for the Google Sign-In bridge plugin (LCGoogleLoginBridge): no network; LoginUserBasic signs in a fixed stand-in account.
using System;

public static class LCGoogleLoginBridge
{
    public const string StandInUserId = "100000000000000000001";
    public const string StandInEmail = "google.user@example.com";

    static bool loggedIn;

    public static void InitWithClientIDDefault() { }

    /// <summary>Signs in and calls back with true.</summary>
    public static void LoginUserBasic(Action<bool> callback)
    {
        loggedIn = true;
        if (callback != null) callback(true);
    }

    public static void LogoutUser()
    {
        loggedIn = false;
    }

    /// <summary>The account's e-mail while signed in, otherwise empty.</summary>
    public static string GSIEmail() { return loggedIn ? StandInEmail : string.Empty; }

    /// <summary>The account id while signed in, otherwise empty.</summary>
    public static string GSIUserID() { return loggedIn ? StandInUserId : string.Empty; }
}
