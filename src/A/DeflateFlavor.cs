using System.Security.Cryptography;

namespace A {
    /// <summary>
    /// Explicit values 0 to 2, from storing with no compression to slow.
    /// </summary>
    internal enum DeflateFlavor {
        
        Store = 0,

        
        Fast = 1,

        
        Slow = 2,
    }
}
