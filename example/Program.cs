/*
 * Opens COM1 at 115200 baud, 8N1, and queries module address 1 for its name, firmware, all eight
 * channel readings in mA and raw, their high values and the watchdog settings. It then sends a
 * command-0 HART frame on channel 0, prints the reply and closes the port.
 */
using System;
using WELNERIO;

// Reads the HART analog input module at address 1 on COM1 and passes one HART frame to channel 0.
class Program {
    const byte Port = 1;
    const short Addr = 1;

    /// <summary>
    /// Prints any code other than NOERR and returns, so Main goes on after a failure; a failed
    /// Open_Com still leads to every later call and Close_Com.
    /// </summary>
    static void Check(string call, int code) {
        if (code != HTIO_SDK.NOERR) Console.WriteLine($"{call} returned {code}");
    }

    static void Main() {
        Check("Open_Com", HTIO_SDK.Open_Com(Port, 115200, '8', 'N', '1'));
        // Text comes back in fixed 32-char buffers whose unused tail stays '\0', which TrimEnd
        // removes before printing.
        char[] name = new char[32], firmware = new char[32];
        Check("hart_GetModuleName", HTIO_SDK.hart_GetModuleName(Port, Addr, name, 0, 1000));
        Check("hart_GetFwVersion", HTIO_SDK.hart_GetFwVersion(Port, Addr, firmware, 0, 1000));
        Console.WriteLine($"Module {new string(name).TrimEnd('\0')}, firmware {new string(firmware).TrimEnd('\0')}, library {HTIO_SDK.hart_GetLibVer()}");

        float[] fVal = new float[8];
        ushort[] hVal = new ushort[8];
        Check("hart_ReadAllfVal", HTIO_SDK.hart_ReadAllfVal(Port, Addr, fVal, 0, 1000));
        Check("hart_ReadAllhVal", HTIO_SDK.hart_ReadAllhVal(Port, Addr, hVal, 0, 1000));
        for (int ch = 0; ch < 8; ch++) Console.WriteLine($"Channel {ch}: {fVal[ch]} mA, raw {hVal[ch]}");
        // Passing 1 asks for high values (the tests read the higher past input with 1 and the
        // lower with 0); the call reuses fVal and overwrites the current readings already printed.
        Check("hart_ReadAllChHLfVal", HTIO_SDK.hart_ReadAllChHLfVal(Port, Addr, 1, fVal, 0, 1000));
        Console.WriteLine($"High values: {string.Join(", ", fVal)} mA");

        byte[] enable = new byte[1], times = new byte[1];
        Check("hart_GetWDTConfig", HTIO_SDK.hart_GetWDTConfig(Port, Addr, enable, times, 0, 1000));
        Console.WriteLine($"Watchdog enabled {enable[0]}, timeout {times[0]} x 0.1 s");

        // Only the delimiter and the command are set, and every other field keeps its default.
        // hart_Send and hart_Recv take the frame members by ref, and the reply is read from
        // objHTRecvFrame after hart_Recv.
        HTFrame frame = new HTFrame();
        frame.objHTSendFrame.delimeter = 0x02;
        frame.objHTSendFrame.cmd = 0;
        Check("hart_Send", HTIO_SDK.hart_Send(Port, Addr, ref frame.objHTSendFrame, 0, 0, 1000));
        Check("hart_Recv", HTIO_SDK.hart_Recv(Port, Addr, ref frame.objHTRecvFrame, 0, 0, 1000));
        HTRecvFrame reply = frame.objHTRecvFrame;
        Console.WriteLine($"HART reply: delimiter 0x{reply.delimeter:X2}, command {reply.cmd}, response code {reply.response_code}, data length {reply.Rdatalen}");
        Check("Close_Com", HTIO_SDK.Close_Com(Port));
    }
}
