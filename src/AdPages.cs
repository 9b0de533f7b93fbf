/// <summary>
/// Ad page names of the other versions' channels, still passed by their callers.
/// </summary>
public class QiXunAd
{
    public const string PAGE_GIFT = "gift";
    public const string PAGE_SIGNIN = "signin";
}

public class AlneNorAd
{
    public const string PAGE_GIFT = "gift";
    public const string PAGE_MAIN = "main";
    public const string PAGE_HOME = "home";
}
