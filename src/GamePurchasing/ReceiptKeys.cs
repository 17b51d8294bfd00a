namespace GamePurchasing
{
    // Placeholders for the store keys the receipt validator is given; no key is made.
    public static class GooglePlayTangle
    {
        public static byte[] Data() { return new byte[0]; }
    }

    public static class AppleTangle
    {
        public static byte[] Data() { return new byte[0]; }
    }

    public static class UnityChannelTangle
    {
        public static byte[] Data() { return new byte[0]; }
    }
}
