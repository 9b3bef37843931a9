/*
 * Lays out a received frame in sequential order so it can be marshaled by reference to hart_Recv.
 * Its fixed 5- and 255-byte arrays are inlined in the native layout.
 */
using System.Runtime.InteropServices;
namespace WELNERIO {
    [StructLayout(LayoutKind.Sequential)]
    public struct HTRecvFrame {

        /* Hart Frame*/
        public System.Byte preamble;
        public System.Byte delimeter;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 5)]
        public System.Byte[] addr;
        public System.Byte cmd;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 255)]
        public System.Byte[] data;
        public System.UInt16 Rdatalen;

        public System.UInt16 response_code;

    }
}
