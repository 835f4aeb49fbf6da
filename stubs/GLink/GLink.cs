// Stand-in for the Naver Cafe SDK's GLink community widget: opens nothing, records what the game asked for.
public class GLink
{
    static readonly GLink instance = new GLink();

    public static GLink sharedInstance() { return instance; }

    public string ChannelCode { get; private set; }
    public bool WidgetStartLeft { get; private set; }
    public int WidgetStartHeight { get; private set; }
    public int HomeOpenCount { get; private set; }

    public void setChannelCode(string channelCode) { ChannelCode = channelCode; }

    public void setWidgetStartPosition(bool isLeft, int heightPercentage)
    {
        WidgetStartLeft = isLeft;
        WidgetStartHeight = heightPercentage;
    }

    /// <summary>Would open the cafe home page; counts the calls.</summary>
    public void executeHome() { HomeOpenCount++; }
}
