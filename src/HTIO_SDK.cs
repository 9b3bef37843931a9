/*
 * Declares P/Invoke entry points and status codes for reaching modules over serial ports. Open_Com
 * and Close_Com load from UART.dll. Every other import loads from the library named by DLLName.
 * All of those except hart_GetLibVer take a port byte, a module address, a checksum flag and a
 * timeout, and return an int status that can be compared with NOERR and the error constants.
 * Results come back through caller-allocated arrays or by-ref frame structs, so the caller must
 * create those buffers before each call.
 */
using System.Runtime.InteropServices;

namespace WELNERIO {
    public class HTIO_SDK {
        /// <summary>
        /// It is a const so that the DllImport attributes below can use it. Changing it retargets
        /// every import except Open_Com and Close_Com.
        /// </summary>
        const string DLLName = "dconhart.dll";
        /// <summary>
        /// Zero means success. The negative codes below cover communication failures, named here as
        /// timeout, short data, delimiter, address, command, checksum and response errors.
        /// </summary>
        public const int NOERR = 0;
        public const int _FORMATERROR = 50;
        /// <summary>
        /// _FORMATNOTMATCH and RECEIVEING share the value 51, so a returned 51 cannot be told apart
        /// by value alone.
        /// </summary>
        public const int _FORMATNOTMATCH = 51;
        public const int _ResultStrCheckError = 12;
        public const int _UnderInputRange = 19;
        public const int _ExceedInputRange = 20;
        public const int impossible_er = -99;
        public const int para_mismatch_er = -98;
        public const int response_er = -8;
        public const int check_sum_er = -7;
        public const int rece_cmd_er = -6;
        public const int addr_burst_er = -5;
        public const int addr_master_er = -4;
        public const int delimiter_er = -3;
        public const int rdata_tooshort_er = -2;
        public const int timeout_er = -1;
        public const int RECEIVEING = 51;
        public const int _CmdError = 13;
        public const int CheckSumError = 7;

        /*HT Slot no. */
        public const int SLOT0 = 256;
        /// <summary>
        /// Slot constants are 0x100 plus the slot index. SLOT0 above is 256 = 0x100, and SLOT3 is
        /// 259 = 0x103.
        /// </summary>
        public const int SLOT1 = 257;
        public const int SLOT2 = 258;
        public const int SLOT3 = 259;
        public const int SLOT4 = 260;
        public const int SLOT5 = 261;
        public const int SLOT6 = 262;
        public const int SLOT7 = 263;

        /// <summary>
        /// These match the SizeConst literals in the frame structs. Attribute arguments must be
        /// compile-time constants, so the structs repeat the numbers instead of reading these
        /// readonly fields.
        /// </summary>
        public static readonly ushort HTADDR_SIZE = 5;
        public static readonly ushort HTDATA_SIZE = 255;

        [DllImport("UART.dll")]
        public static extern ushort Open_Com(byte cPort, uint dwBaudrate, char cData, char cParity, char cStop);
        [DllImport("UART.dll")]
        public static extern ushort Close_Com(byte cPort);
        /// <summary>
        /// The caller allocates the char buffer, and [In, Out] copies whatever the native side
        /// writes back into it. Under the default ANSI char set, each char is marshaled as one
        /// byte.
        /// </summary>
        [DllImport(HTIO_SDK.DLLName)]
        public static extern int hart_GetModuleName(byte bComPort, short iAddr, [In, Out] char[] InBuf, short iCheckSum, ushort wTimeout);
        [DllImport(HTIO_SDK.DLLName)]
        public static extern int hart_GetFwVersion(byte bComPort, short iAddr, [In, Out] char[] InBuf, short iCheckSum, ushort wTimeout);
        /// <summary>
        /// The frame is passed by reference. The HTFrame constructor allocates its addr and data
        /// arrays at the 5 and 255 bytes that SizeConst expects.
        /// </summary>
        [DllImport(HTIO_SDK.DLLName)]
        public static extern int hart_Send(byte bComPort, short iAddr, ref HTSendFrame HTFrame, byte ch, short iCheckSum, ushort wTimeout);
        /// <summary>
        /// The receive frame is marshaled in both directions, so any fields the native side writes
        /// show up in the struct after the call.
        /// </summary>
        [DllImport(HTIO_SDK.DLLName)]
        public static extern int hart_Recv(byte bComPort, short iAddr, ref HTRecvFrame HTFrame, byte ch, short iCheckSum, ushort wTimeout);

        [DllImport(HTIO_SDK.DLLName)]
        public static extern int hart_GetWDTStatus(byte bComPort, short iAddr, [In, Out] ushort[] status, short iCheckSum, ushort wTimeout);
        [DllImport(HTIO_SDK.DLLName)]
        public static extern int hart_RstWDTStatus(byte bComPort, short iAddr, short iCheckSum, ushort wTimeout);
        [DllImport(HTIO_SDK.DLLName)]
        public static extern int hart_GetWDTConfig(byte bComPort, short iAddr, [In, Out] byte[] Enwdt, [In, Out] byte[] times, short iCheckSum, ushort wTimeout);
        [DllImport(HTIO_SDK.DLLName)]
        public static extern int hart_SetWDTConfig(byte bComPort, short iAddr, byte Enwdt, byte times, short iCheckSum, ushort wTimeout);

        [DllImport(HTIO_SDK.DLLName)]
        public static extern int hart_SetZeroCal(byte bComPort, short iAddr, byte ch, short iCheckSum, ushort wTimeout);
        [DllImport(HTIO_SDK.DLLName)]
        public static extern int hart_SetFullCal(byte bComPort, short iAddr, byte ch, short iCheckSum, ushort wTimeout);	

        /// <summary>
        /// HLState is passed through unchanged. The Ch variants add a channel byte, and the All
        /// variants take none.
        /// </summary>
        [DllImport(HTIO_SDK.DLLName)]
        public static extern int hart_ClrAllChHLVal(byte bComPort, short iAddr, byte HLState, short iCheckSum, ushort wTimeout);
        [DllImport(HTIO_SDK.DLLName)]
        public static extern int hart_ClrChHLVal(byte bComPort, short iAddr, byte HLState, byte ch, short iCheckSum, ushort wTimeout);
        [DllImport(HTIO_SDK.DLLName)]
        public static extern int hart_ReadChHLfVal(byte bComPort, short iAddr, byte HLState, byte ch, [In, Out] float[] fVal, short iCheckSum, ushort wTimeout);
        [DllImport(HTIO_SDK.DLLName)]
        public static extern int hart_ReadChHLhVal(byte bComPort, short iAddr, byte HLState, byte ch, [In, Out] ushort[] hVal, short iCheckSum, ushort wTimeout);
        [DllImport(HTIO_SDK.DLLName)]
        public static extern int hart_ReadAllChHLfVal(byte bComPort, short iAddr, byte HLState, [In, Out] float[] fVal, short iCheckSum, ushort wTimeout);
        [DllImport(HTIO_SDK.DLLName)]
        public static extern int hart_ReadAllChHLhVal(byte bComPort, short iAddr, byte HLState, [In, Out] ushort[] hVal, short iCheckSum, ushort wTimeout);

        /// <summary>
        /// The f variants fill float arrays and the h variants fill ushort arrays. The caller must
        /// size each array before the call.
        /// </summary>
        [DllImport(HTIO_SDK.DLLName)]
        public static extern int hart_ReadChfVal(byte bComPort, short iAddr, byte ch, [In, Out] float[] fVal, short iCheckSum, ushort wTimeout);
        [DllImport(HTIO_SDK.DLLName)]
        public static extern int hart_ReadChhVal(byte bComPort, short iAddr, byte ch, [In, Out] ushort[] hVal, short iCheckSum, ushort wTimeout);
        [DllImport(HTIO_SDK.DLLName)]
        public static extern int hart_ReadAllfVal(byte bComPort, short iAddr, [In, Out] float[] fVal, short iCheckSum, ushort wTimeout);
        [DllImport(HTIO_SDK.DLLName)]
        public static extern int hart_ReadAllhVal(byte bComPort, short iAddr, [In, Out] ushort[] hVal, short iCheckSum, ushort wTimeout);

        [DllImport(HTIO_SDK.DLLName)]
        public static extern int hart_GetLibVer();
    }
}
