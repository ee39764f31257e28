namespace RalmeRel.Entities.Area
{
    /// <summary>
    /// Holds the provider that the app registers at start.
    /// </summary>
    public static class AreaProviderFactory
    {
        public static IAreaProvider Provider { get; private set; }

        public static void SetProvider(IAreaProvider provider)
        {
            Provider = provider;
        }
    }
}
