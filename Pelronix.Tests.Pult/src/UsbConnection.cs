/*
 * Holds a USB vendor and product id pair and their combined match string, with factory methods for
 * two fixed devices.
 */
namespace Pelronix.Tests.Pult
{
    public class UsbConnection
    {
        public UsbConnection(string vid, string pid)
        {
            Check.StringNotEmpty(vid, ExceptionsMessages.EmptyString);
            Check.StringNotEmpty(pid, ExceptionsMessages.EmptyString);
            Vid = vid;
            Pid = pid;
            // The char joins the two strings, so CreateUpdkConnection gives "vid_0471&pid_7036".
            VidPid = vid + '&' + pid;
        }
        public string Vid { get; private set; }
        public string Pid { get; private set; }
        public string VidPid { get; private set; }
        public static UsbConnection CreateUpdkConnection()
        {
            return new UsbConnection("vid_0471", "pid_7036");
        }
        public static UsbConnection CreateCluConnection()
        {
            return new UsbConnection("vid_0471", "pid_7039");
        }
    }
}
