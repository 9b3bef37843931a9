/*
 * Holds one send frame and one receive frame, and allocates their address and data buffers once
 * when constructed.
 */
namespace WELNERIO {

    public class HTFrame {
        public static readonly ushort HTADDR_SIZE = 5;
        public static readonly ushort HTDATA_SIZE = 255;
        public HTSendFrame objHTSendFrame;
        public HTRecvFrame objHTRecvFrame;

        /// <summary>
        /// These lengths match the SizeConst values that the frame layouts marshal.
        /// </summary>
        public HTFrame() {
            objHTSendFrame.addr = new System.Byte[HTADDR_SIZE];
            objHTSendFrame.data = new System.Byte[HTDATA_SIZE];
            objHTRecvFrame.addr = new System.Byte[HTADDR_SIZE];
            objHTRecvFrame.data = new System.Byte[HTDATA_SIZE];
        }
    }
}
