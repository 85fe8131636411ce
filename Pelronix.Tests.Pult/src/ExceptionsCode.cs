/*
 * Result codes for device failures: none, not connected, or not working.
 */
namespace Pelronix.Tests.Pult
{
    public enum  ExceptionsCode
    {
        None = 0,

        DevideNotConnected =1,

        DeviceNotWorking =2
    }
    
}
