/*
 * Sequential layout of an outgoing frame that is passed by reference to hart_Send. The addr and
 * data fields are inlined as fixed 5- and 255-byte arrays, followed by SdataLen.
 */
using System.Runtime.InteropServices;
namespace WELNERIO {

    [StructLayout(LayoutKind.Sequential)]
    public struct HTSendFrame {
        /* Hart Frame*/
        public System.Byte preamble;
        public System.Byte delimeter;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 5)]
        public System.Byte[] addr;
        public System.Byte cmd;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 255)]
        public System.Byte[] data;
        public System.UInt16 SdataLen;

    }

}
