/*
 * Describes one enumerated FTDI device: the index and EEPROM record kept for use within the
 * assembly, and the descriptive strings. DeskSerial.GetDevices filters devices on Manufacturer and
 * Description.
 */
namespace Pelronix.Tests.FtdiDesk
{
    public class FtdiInfo
    {
        internal FtdiInfo(uint deviceIndex, Ft232R.FT_EEPROM_232R eeprom232r)
        {
            DeviceIndex = deviceIndex;
            Eeprom232r = eeprom232r;
        }

        internal uint DeviceIndex { get; }
        internal Ft232R.FT_EEPROM_232R Eeprom232r { get; }

        public string FtdiSerialNumber { get; internal set; }
        public string Description { get; internal set; }
        public string Manufacturer { get; internal set; }
        public string ManufacturerId { get; internal set; }
        public int Vid { get; internal set; }
        public int Pid { get; internal set; }
    }
}
