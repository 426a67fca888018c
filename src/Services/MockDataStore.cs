namespace HoraDoEnem.Services
{
    /// <summary>
    /// Registered by App; no screen reads from it.
    /// </summary>
    public class MockDataStore
    {
    }
}
