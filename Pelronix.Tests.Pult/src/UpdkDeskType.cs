/*
 * Names the UpdkDeskType kinds a value can take.
 */
namespace Pelronix.Tests.Pult
{
   public enum UpdkDeskType
    {
        /// <summary>
        /// Zero, so default(UpdkDeskType) is None.
        /// </summary>
        None,
        NcomUsb,
        FtdiUsb
    }
}
