/*
 * Finds USB device interfaces of one interface class through the Windows SetupAPI and opens their
 * endpoint as Win32 file handles. GetConnectedDevices asks SetupDiGetClassDevs for present devices
 * that expose that interface and walks them by index with SetupDiEnumDeviceInterfaces. It calls
 * getDevicePath to turn each interface into a path string, which Descriptor then extends with the
 * endpoint suffix. The vidPid overload filters that list, and OpenDevice hands a chosen Descriptor
 * to CreateFile. The device-information set is the only native state, and it lives for a single
 * enumeration before a finally block destroys it.
 */
using Microsoft.Win32.SafeHandles;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;

namespace Pelronix.Tests.Pult {

    public class NcomUsbPipe {

        /// <summary>
        /// P/Invoke declarations and the Win32 constants passed to them. CharSet.Auto resolves to
        /// the wide-character entry points on current Windows, which matches the UTF-16 read in
        /// getDevicePath.
        /// </summary>
        private static class NativeMethods {
            private const string SetupApiDll = "setupapi.dll";
            private const string KernelDll = "kernel32.dll";

            [Flags]
            public enum DiGetClassFlags : uint {
                DIGCF_DEFAULT = 0x00000001,
                DIGCF_PRESENT = 0x00000002,
                DIGCF_ALLCLASSES = 0x00000004,
                DIGCF_PROFILE = 0x00000008,
                DIGCF_DEVICEINTERFACE = 0x00000010,
            }

            /// <summary>
            /// cbSize must hold the marshalled size of this struct before each enumeration call.
            /// The pointer-sized reserved field makes that size differ between 32-bit and 64-bit
            /// processes.
            /// </summary>
            public struct SP_DEVICE_INTERFACE_DATA {
                public Int32 cbSize;
                public Guid interfaceClassGuid;
                public Int32 flags;
                private UIntPtr reserved;
            }

            /// <summary>
            /// Interface class searched for; it is used both to build the device set and to
            /// enumerate its interfaces.
            /// </summary>
            public static readonly Guid MICROCHIP_GUID = new Guid("{5354FA28-6D14-4E35-A1F5-75BB54E6030F}");
            public static readonly IntPtr INVALID_HANDLE_VALUE = new IntPtr(-1);

            public const UInt32 GENERIC_READ = 0x80000000;
            public const UInt32 GENERIC_WRITE = 0x40000000;
            public const UInt32 FILE_FLAG_OVERLAPPED = 0x40000000;
            public const UInt32 FILE_ATTRIBUTE_NORMAL = 0x00000080;
            public const UInt32 OPEN_EXISTING = 0x00000003;

            [DllImport(SetupApiDll, CharSet = CharSet.Auto)]
            public static extern void SetupDiDestroyDeviceInfoList(IntPtr DeviceInfoSet);

            [DllImport(SetupApiDll, CharSet = CharSet.Auto)]
            public static extern IntPtr SetupDiGetClassDevs(
                ref Guid ClassGuid,
                IntPtr Enumerator,
                IntPtr hwndParent,
                UInt32 Flags
            );

            [DllImport(SetupApiDll, CharSet = CharSet.Auto, SetLastError = true)]
            public static extern bool SetupDiEnumDeviceInterfaces(
                IntPtr hDevInfo,
                IntPtr devInfo,
                ref Guid interfaceClassGuid,
                UInt32 memberIndex,
                ref SP_DEVICE_INTERFACE_DATA deviceInterfaceData
            );

            [DllImport(SetupApiDll, CharSet = CharSet.Auto, SetLastError = true)]
            public static extern bool SetupDiGetDeviceInterfaceDetail(
                IntPtr hDevInfo,
                ref SP_DEVICE_INTERFACE_DATA deviceInterfaceData,
                IntPtr deviceInterfaceDetailData,
                UInt32 deviceInterfaceDetailDataSize,
                out UInt32 requiredSize,
                IntPtr deviceInfoData
            );

            [DllImport(KernelDll, SetLastError = true, CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall)]
            public static extern SafeFileHandle CreateFile(
                string lpFileName,
                UInt32 dwDesiredAccess,
                UInt32 dwShareMode,
                IntPtr SecurityAttributes,
                UInt32 dwCreationDisposition,
                UInt32 dwFlagsAndAttributes,
                IntPtr hTemplateFile
            );
        }

        public enum AccessType : uint {
            Write = 0,
            Read = 1,
        };

        /// <summary>
        /// Identifies one device by the full path of its endpoint, which is the interface path
        /// followed by the endpoint suffix.
        /// </summary>
        public class Descriptor {
            private static readonly string Endpoint = @"\MCHP_EP1";

            public Descriptor(string device) => DevicePath = device + Endpoint;

            public string DevicePath { get; private set; }

        };

        /// <summary>
        /// Returns an empty list, never null, when the class query fails or no device is present.
        /// </summary>
        public static IEnumerable<Descriptor> GetConnectedDevices() {
            var descriptors = new List<Descriptor>();

            var interfaceClassGuid = NativeMethods.MICROCHIP_GUID;
            var deviceInfoBuffer = IntPtr.Zero;

            try {
                // DIGCF_PRESENT limits the set to devices attached now, and DIGCF_DEVICEINTERFACE
                // makes the GUID an interface class rather than a setup class.
                deviceInfoBuffer = NativeMethods.SetupDiGetClassDevs(
                    ref interfaceClassGuid,
                    IntPtr.Zero,
                    IntPtr.Zero,
                    (uint)(NativeMethods.DiGetClassFlags.DIGCF_DEVICEINTERFACE | NativeMethods.DiGetClassFlags.DIGCF_PRESENT)
                );

                bool deviceFound;
                var interfaceData = new NativeMethods.SP_DEVICE_INTERFACE_DATA();
                // The enumeration call rejects the struct unless this size is set.
                interfaceData.cbSize = Marshal.SizeOf(interfaceData);

                if (deviceInfoBuffer == NativeMethods.INVALID_HANDLE_VALUE)
                    return descriptors;

                // Indexes start at 0, and the post-increment passes the current index before
                // advancing. The loop ends at the first index where the call fails, which is how
                // SetupAPI reports that no interfaces remain.
                uint memberIndex = 0;

                do {
                    deviceFound = NativeMethods.SetupDiEnumDeviceInterfaces(
                        deviceInfoBuffer,
                        IntPtr.Zero,
                        ref interfaceClassGuid,
                        memberIndex++,
                        ref interfaceData
                    );

                    if (deviceFound) {
                        var devicePath = getDevicePath(deviceInfoBuffer, ref interfaceData);
                        // An interface whose detail query fails yields an empty path and is
                        // skipped; the scan carries on.
                        if (!string.IsNullOrEmpty(devicePath))
                            descriptors.Add(new Descriptor(devicePath));
                    }
                } while (deviceFound);
            }
            finally {
                NativeMethods.SetupDiDestroyDeviceInfoList(deviceInfoBuffer);
            }

            return descriptors;
        }

        /// <summary>
        /// Plain case-sensitive substring match on the endpoint path, so vidPid must use the same
        /// letter case as the path the system reports.
        /// </summary>
        public static IEnumerable<Descriptor> GetConnectedDevices(string vidPid)
            => GetConnectedDevices().Where(descriptor => descriptor.DevicePath.Contains(vidPid));

        /// <summary>
        /// Opens one endpoint for reading or for writing, never both, so a duplex link needs two
        /// handles. Share mode 0 requests exclusive access, and the overlapped flag means the
        /// handle must be used with asynchronous I/O. A failure comes back as an invalid handle
        /// instead of an exception, so callers check IsInvalid.
        /// </summary>
        public static SafeFileHandle OpenDevice(Descriptor descriptor, AccessType access)
            => NativeMethods.CreateFile(
                descriptor.DevicePath,
                access == AccessType.Read ? NativeMethods.GENERIC_READ : NativeMethods.GENERIC_WRITE,
                0U,
                IntPtr.Zero,
                NativeMethods.OPEN_EXISTING,
                (NativeMethods.FILE_FLAG_OVERLAPPED | NativeMethods.FILE_ATTRIBUTE_NORMAL),
                IntPtr.Zero
            );

        /// <summary>
        /// Two-call pattern: the first call asks only for the buffer size, and the second fills an
        /// unmanaged buffer laid out as SP_DEVICE_INTERFACE_DETAIL_DATA, from which the path is
        /// read.
        /// </summary>
        private static string getDevicePath(IntPtr hDevinfo, ref NativeMethods.SP_DEVICE_INTERFACE_DATA did) {
            IntPtr pdid = IntPtr.Zero;
            try {
                uint bufferSize = 0;
                // With no buffer, the call is expected to fail while reporting the size it needs;
                // success here means there is no detail to read.
                if (NativeMethods.SetupDiGetDeviceInterfaceDetail(hDevinfo, ref did, IntPtr.Zero, 0, out bufferSize, IntPtr.Zero))
                    return string.Empty;
               
                // cbSize is the size of the fixed part of the detail struct, not of the buffer: a
                // 4-byte field followed by the first path character, padded to 8 in a 64-bit
                // process. Example: a 32-bit process with 2-byte chars gets 4 + 2 = 6.
                int cbSize;
                if (IntPtr.Size == 8)
                    cbSize = 8;
                else
                    cbSize = 4 + Marshal.SystemDefaultCharSize;


                pdid = Marshal.AllocHGlobal((int)bufferSize);

                Marshal.WriteInt32(pdid, cbSize);
                if(!NativeMethods.SetupDiGetDeviceInterfaceDetail(hDevinfo, ref did, pdid, bufferSize, out bufferSize, IntPtr.Zero))
                    return string.Empty;

                // The path starts right after the 4-byte cbSize field and is read as a
                // null-terminated UTF-16 string.
                string devicePath = Marshal.PtrToStringUni(pdid + 4);
                return devicePath;
            }
            finally {
                // Runs on every exit path; when the allocation never happened, freeing IntPtr.Zero
                // does nothing.
                Marshal.FreeHGlobal(pdid);
            }
        }
    }
}
