// Stand-in for Stan's Assets' Facebook wrapper (SPFacebook): no network; Login signs in a fixed stand-in account and every call reports success at once.
using System;

public class SPFacebook
{
    public const string StandInUserId = "100000000000001";
    public const string StandInEmail = "facebook.user@example.com";

    static readonly SPFacebook instance = new SPFacebook();
    public static SPFacebook Instance { get { return instance; } }

    public static event Action OnInitCompleteAction;
    public static event Action<FB_Result> OnAuthCompleteAction;
    public static event Action<FB_Result> OnUserDataRequestCompleteAction;

    public bool IsLoggedIn { get; private set; }

    /// <summary>The account id while logged in, otherwise null.</summary>
    public string UserId { get; private set; }

    /// <summary>Filled by LoadUserData; null before.</summary>
    public FB_UserInfo userInfo { get; private set; }

    public void Init()
    {
        if (OnInitCompleteAction != null) OnInitCompleteAction();
    }

    public void Login()
    {
        IsLoggedIn = true;
        UserId = StandInUserId;
        if (OnAuthCompleteAction != null) OnAuthCompleteAction(new FB_Result(true));
    }

    public void Logout()
    {
        IsLoggedIn = false;
        UserId = null;
        userInfo = null;
    }

    /// <summary>Succeeds while logged in, fails otherwise.</summary>
    public void LoadUserData()
    {
        if (IsLoggedIn) userInfo = new FB_UserInfo(UserId, StandInEmail);
        if (OnUserDataRequestCompleteAction != null) OnUserDataRequestCompleteAction(new FB_Result(IsLoggedIn));
    }
}

public class FB_Result
{
    public FB_Result(bool succeeded) { IsSucceeded = succeeded; }

    public bool IsSucceeded { get; private set; }
}

public class FB_UserInfo
{
    public FB_UserInfo(string id, string email)
    {
        Id = id;
        Email = email;
    }

    public string Id { get; private set; }
    public string Email { get; private set; }
}
