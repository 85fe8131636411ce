// Stand-in for the workplace service's error flags (stubs/NetworkLocal): the state a test workplace reports.
// The callers name the same flag in two ways, so each such pair is one value under two names.
using System;

namespace Pelronix.Network.Local
{
    [Flags]
    public enum ErrorFlags
    {
        None = 0,

        /// <summary>The workplace's own activation key is not connected.</summary>
        ActivationKeyNotConnected = 1,
        SlaveLicense = ActivationKeyNotConnected,

        /// <summary>The subject's response console is not connected to the workplace.</summary>
        PultNotConnected = 2,
        Pult = PultNotConnected,

        /// <summary>A test failed inside the workplace.</summary>
        TestError = 4
    }
}
