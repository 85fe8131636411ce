// Stands in for the Rutoken licence key monitor (the key's SDK is native and Windows-only): it always
// answers that no key and no feature is present, so the licence checks that ask it refuse.
namespace Pelronix.Rutoken.Common
{
    /// <summary>
    /// Watches for the activation key. Here there is no key, so no feature is ever present.
    /// </summary>
    public class RutokenMonitor
    {
        /// <summary>
        /// Whether the connected key holds <paramref name="feature"/> (null: any feature). Always false.
        /// </summary>
        public bool ContainsFeature(string feature)
        {
            return false;
        }
    }
}
