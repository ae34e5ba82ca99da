namespace Assets.Source.Utilities
{
    /// <summary>
    /// A manager that keeps one instance: singleton() keeps the first and destroys later ones.
    /// </summary>
    public interface ISingleton
    {
        void singleton();
    }
}
