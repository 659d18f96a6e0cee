namespace President.Models.Future
{
    /// <summary>
    /// A calculator that ProxyCalculator creates once per user and sets up with that user.
    /// </summary>
    public interface IProxyableCalculator
    {
        void Setup(UserModel user);
    }
}
