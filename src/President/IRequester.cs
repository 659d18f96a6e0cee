/*
 * Contract that requires only a Dispose method and does not extend System.IDisposable, so a using
 * statement cannot take it.
 */
namespace President
{
    public interface IRequester
    {
        void Dispose();
    }
}
