/*
 * Calls each HTIO_SDK job on port 1, address 1, and checks return codes and values against the mA
 * inputs in inputs.txt. xUnit builds a new instance per test, so the constructor reopens the port
 * each time. Tests that change calibration or the watchdog set them back at the end.
 */
using System.IO;
using System.Threading;
using WELNERIO;
using static WELNERIO.HTIO_SDK;
using Xunit;

// Each job of HTIO_SDK against the stand-in module of stubs/, one test after another in one class,
// as they share the module; each test writes the module's inputs, in mA, to inputs.txt.
public class HTIO_SDKTests {
    const byte Port = 1;
    const short Addr = 1;

    public HTIO_SDKTests() { Open_Com(Port, 115200, '8', 'N', '1'); }

    [Fact]
    public void PortOpenThenClosed() {
        float[] fVal = new float[8];
        Assert.Equal(NOERR, hart_ReadAllfVal(Port, Addr, fVal, 0, 100));
        Assert.Equal(0, Close_Com(Port));
        // Once the port is closed, the same read returns timeout_er.
        Assert.Equal(timeout_er, hart_ReadAllfVal(Port, Addr, fVal, 0, 100));
    }

    [Fact]
    public void Identity() {
        char[] name = new char[32], firmware = new char[32];
        Assert.Equal(NOERR, hart_GetModuleName(Port, Addr, name, 0, 100));
        Assert.Equal(NOERR, hart_GetFwVersion(Port, Addr, firmware, 0, 100));
        Assert.Equal("HTSTUB", new string(name).TrimEnd('\0'));
        Assert.Equal("1.0", new string(firmware).TrimEnd('\0'));
        Assert.NotEqual(0, hart_GetLibVer());
    }

    [Fact]
    public void Values() {
        File.WriteAllText("inputs.txt", "4 5 6 7 8 9 10 12.5");
        float[] fVal = new float[8];
        ushort[] hVal = new ushort[8];
        Assert.Equal(NOERR, hart_ReadAllfVal(Port, Addr, fVal, 0, 100));
        Assert.Equal(NOERR, hart_ReadAllhVal(Port, Addr, hVal, 0, 100));
        Assert.Equal(new float[] { 4, 5, 6, 7, 8, 9, 10, 12.5f }, fVal);
        // Raw values are the input in mA times 1000, so 12.5 mA reads as 12500.
        Assert.Equal(new ushort[] { 4000, 5000, 6000, 7000, 8000, 9000, 10000, 12500 }, hVal);
        // Single-channel reads fill only element 0: channel 6 gives 10 mA and channel 7 gives
        // 12500.
        Assert.Equal(NOERR, hart_ReadChfVal(Port, Addr, 6, fVal, 0, 100));
        Assert.Equal(NOERR, hart_ReadChhVal(Port, Addr, 7, hVal, 0, 100));
        Assert.Equal(10, fVal[0]);
        Assert.Equal(12500, hVal[0]);
    }

    [Fact]
    public void HighAndLow() {
        float[] fVal = new float[8];
        ushort[] hVal = new ushort[8];
        File.WriteAllText("inputs.txt", "9 9 9 9 9 9 9 9");
        // Clearing with 1 (high) and 0 (low) while every input is 9 sets both tracked values to 9.
        // When the inputs drop to 2, the lows follow to 2 and the highs stay at 9.
        Assert.Equal(NOERR, hart_ClrAllChHLVal(Port, Addr, 1, 0, 100));
        Assert.Equal(NOERR, hart_ClrAllChHLVal(Port, Addr, 0, 0, 100));
        File.WriteAllText("inputs.txt", "2 2 2 2 2 2 2 2");
        Assert.Equal(NOERR, hart_ReadAllChHLhVal(Port, Addr, 0, hVal, 0, 100));
        Assert.Equal(new ushort[] { 2000, 2000, 2000, 2000, 2000, 2000, 2000, 2000 }, hVal);
        Assert.Equal(NOERR, hart_ReadChHLhVal(Port, Addr, 1, 3, hVal, 0, 100));
        Assert.Equal(9000, hVal[0]);
        // Clearing only channel 3's high resets it to the present 2 mA, so the highs read 9 except
        // 2 at index 3.
        Assert.Equal(NOERR, hart_ClrChHLVal(Port, Addr, 1, 3, 0, 100));
        Assert.Equal(NOERR, hart_ReadAllChHLfVal(Port, Addr, 1, fVal, 0, 100));
        Assert.Equal(new float[] { 9, 9, 9, 2, 9, 9, 9, 9 }, fVal);
        Assert.Equal(NOERR, hart_ReadChHLfVal(Port, Addr, 0, 3, fVal, 0, 100));
        Assert.Equal(2, fVal[0]);
    }

    [Fact]
    public void Calibration() {
        float[] fVal = new float[8];
        File.WriteAllText("inputs.txt", "0 4");
        // A zero at 4 mA and a full at 12 mA on channel 1 scale readings to 0–20 mA, so an input
        // of 7 gives (7 − 4) / (12 − 4) × 20 = 7.5.
        Assert.Equal(NOERR, hart_SetZeroCal(Port, Addr, 1, 0, 100));
        File.WriteAllText("inputs.txt", "0 12");
        Assert.Equal(NOERR, hart_SetFullCal(Port, Addr, 1, 0, 100));
        File.WriteAllText("inputs.txt", "0 7");
        hart_ReadChfVal(Port, Addr, 1, fVal, 0, 100);
        Assert.Equal(7.5f, fVal[0]);
        // A zero at 0 and a full at 20 map inputs to themselves, which restores channel 1 for the
        // tests that follow.
        File.WriteAllText("inputs.txt", "0 0");
        hart_SetZeroCal(Port, Addr, 1, 0, 100);
        File.WriteAllText("inputs.txt", "0 20");
        hart_SetFullCal(Port, Addr, 1, 0, 100);
    }

    [Fact]
    public void Watchdog() {
        byte[] enable = new byte[1], times = new byte[1];
        ushort[] status = new ushort[1];
        // Enables the watchdog with a timeout of 3, which Program prints as 0.3 s. The 500 ms
        // sleep outlasts it, so the status reads 1 until hart_RstWDTStatus clears it.
        Assert.Equal(NOERR, hart_SetWDTConfig(Port, Addr, 1, 3, 0, 100));
        Assert.Equal(NOERR, hart_GetWDTConfig(Port, Addr, enable, times, 0, 100));
        Assert.Equal(new byte[] { 1, 3 }, new[] { enable[0], times[0] });
        Thread.Sleep(500);
        Assert.Equal(NOERR, hart_GetWDTStatus(Port, Addr, status, 0, 100));
        Assert.Equal(1, status[0]);
        Assert.Equal(NOERR, hart_RstWDTStatus(Port, Addr, 0, 100));
        hart_GetWDTStatus(Port, Addr, status, 0, 100);
        Assert.Equal(0, status[0]);
        // Turns the watchdog off again for the tests that follow.
        hart_SetWDTConfig(Port, Addr, 0, 3, 0, 100);
    }

    [Fact]
    public void HartFrame() {
        HTFrame frame = new HTFrame();
        frame.objHTSendFrame.delimeter = 0x82;
        frame.objHTSendFrame.addr = new byte[] { 0xA6, 1, 2, 3, 4 };
        frame.objHTSendFrame.cmd = 3;
        frame.objHTSendFrame.data[0] = 0x55;
        frame.objHTSendFrame.SdataLen = 1;
        // The reply echoes the sent address, command, data and data length, with response code 0,
        // and 0x82 comes back as delimiter 0x86.
        Assert.Equal(NOERR, hart_Send(Port, Addr, ref frame.objHTSendFrame, 2, 0, 100));
        Assert.Equal(NOERR, hart_Recv(Port, Addr, ref frame.objHTRecvFrame, 2, 0, 100));
        HTRecvFrame reply = frame.objHTRecvFrame;
        Assert.Equal(0x86, reply.delimeter);
        Assert.Equal(frame.objHTSendFrame.addr, reply.addr);
        Assert.Equal(3, reply.cmd);
        Assert.Equal(frame.objHTSendFrame.data, reply.data);
        Assert.Equal(1, reply.Rdatalen);
        Assert.Equal(0, reply.response_code);
    }

    [Fact]
    public void Errors() {
        float[] fVal = new float[8];
        // Address 2 gets no answer and times out, and channel 8, outside channels 0–7, gets
        // para_mismatch_er.
        Assert.Equal(timeout_er, hart_ReadAllfVal(Port, 2, fVal, 0, 100));
        Assert.Equal(para_mismatch_er, hart_ReadChfVal(Port, Addr, 8, fVal, 0, 100));
    }
}
