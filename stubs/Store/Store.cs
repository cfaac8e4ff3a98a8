// Stand-in for the app store's billing service: answers unpaid.
public static class Store
{
    public static bool paid; // only tests set it
}
