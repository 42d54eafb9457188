namespace BrareLia.Leak
{
    /// <summary>
    /// A meter that runs leak tests.
    /// </summary>
    public interface ILeak
    {
    }
}
