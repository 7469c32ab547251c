// Stand-in for the publisher SDK's global ad gate (AdAllowableControl): ads, the more-games page and the
// rate page are allowed unless a caller turns the gate off.
public static class AdAllowableControl
{
    public static bool adAllowable = true;
}
