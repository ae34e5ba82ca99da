namespace Assets.Source.Utilities
{
    /// <summary>
    /// A listener that joins and leaves the events it follows.
    /// </summary>
    public interface IMessaging
    {
        void subscribe();
        void unsubscribe();
    }
}
