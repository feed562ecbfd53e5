/*
 * Sends commands to a relay card over a serial port at 2400 baud, 8 data bits, no parity and one
 * stop bit. Each command goes out as separate writes: the "!RC4" header, a card address byte, a
 * command letter and, for single relays, a relay number and an on/off byte. Every write opens the
 * port on demand, and failures set IsOpen to false and are reported through ErrorMessage instead
 * of being thrown. Incoming bytes are read into an eight-byte buffer when the port raises
 * DataReceived.
 */
using System;
using System.IO.Ports;

// Custom Relay Control Class.
//

class clsRelayControl {
    public delegate void AsyncReceiveHandler(clsRelayControl RelayControl, byte[] Data, string Command);
    public event AsyncReceiveHandler AsyncReceive;
    public delegate void EventHandler(clsRelayControl RelayControl, string Message);
    public event EventHandler ErrorMessage;

    private USBSerialPort comPort;
    private int port = 1;
    /// <summary>
    /// Holds at most eight received bytes; a read never asks for more, even when more are waiting.
    /// </summary>
    private byte[] returnBuffer = new byte[8];
    private string returnValue;
    private string returnArray = "";
    private int waitTime;
    private bool isOpen;
    private int sendTime;
    private int bytesToRead = 1;

    public int Timeout = 2000;
    public int InputPollInterval = 150;

    public clsRelayControl() {
        comPort = new USBSerialPort();
        comPort.BaudRate = 2400;
        comPort.DataBits = 8;
        comPort.StopBits = System.IO.Ports.StopBits.One;
        comPort.Parity = System.IO.Ports.Parity.None;
        comPort.Handshake = System.IO.Ports.Handshake.None;
        // The name is built from the number, so the default port 1 becomes "COM1"; init rebuilds
        // it before each Open.
        comPort.PortName = "COM" + port.ToString();
        comPort.ReceivedBytesThreshold = 1;
        comPort.RtsEnable = true;
        comPort.DtrEnable = true;
        comPort.WriteBufferSize = 8;

        comPort.DataReceived += new SerialDataReceivedEventHandler(comPort_DataReceived);
        comPort.ErrorReceived += new SerialErrorReceivedEventHandler(comPort_ErrorReceived);
    }

    public void Dispose() {
        if(comPort != null) {
            comPort.DataReceived -= new SerialDataReceivedEventHandler(comPort_DataReceived);
            comPort.ErrorReceived -= new SerialErrorReceivedEventHandler(comPort_ErrorReceived);

            try {
                comPort.Dispose();
            } catch(Exception) {
            }

            comPort = null;
            isOpen = false;
        }
    }

    private void init() {
        comPort.PortName = "COM" + port.ToString();
    }

    public int Port {
        get { return port; }
        set {
            port = value;
            // On an open port, a new number closes it and reopens it under the new name; on a
            // closed port, the number takes effect at the next Open.
            if(isOpen == true) {
                Close();
                Open();
            }
        }
    }

    /// <summary>
    /// Returns whether the port is now open; a failure raises ErrorMessage with a "Port.Open(), "
    /// prefix instead of throwing.
    /// </summary>
    public bool Open() {
        try {
            init();
            comPort.Open();
            isOpen = true;
        } catch (Exception e) {
            isOpen = false;
            if(ErrorMessage != null) {
                ErrorMessage(this, "Port.Open(), " + e.Message);
            }
        }
        
        return isOpen;
    }

    public void Close() {
        if(isOpen == true) {
            comPort.Close();
            isOpen = false;
        }
    }

    public int BaudRate {
        get { return comPort.BaudRate; }
        set { comPort.BaudRate = value; }
    }

    public bool IsOpen {
        get { return isOpen; }
    }

    public string ReturnArray {
        get { return returnArray; }
    }

    public void RelayOn(byte Relay) {
        byte Address;

        //Relay's above 4 are on Address 1+
        Address = (byte)Math.Floor(Relay / 4.0);
        Relay -= (byte)(Address * 4);

        RelayOn(Address, Relay);
    }

    public void RelayOn(byte Address, byte Relay) {
        // If one piece fails, each later piece still tries to reopen the port and write.
        send("!RC4");  //Header
        send(Address); //Card Address (Device ID)
        send("R");     //Command String
        send(Relay);   //Relay Number
        send((byte)1); //On/Off
    }

    public void RelayOff(byte Address, byte Relay) {
        send("!RC4");  //Header
        send(Address); //Card Address (Device ID)
        send("R");     //Command String
        send(Relay);   //Relay Number
        send((byte)0); //On/Off
    }

    public void RelayAllOff(byte Address) {
        send("!RC4");  //Header
        send(Address); //Card Address (Device ID)
        send("X");     //Command String
    }

    private void send(byte data) {
        byte[] b = new byte[1];
        b[0] = data;

        send(b);
    }

    private void send(string data) {
        // Opens the port on demand; if that fails, this piece is dropped and only Open's
        // ErrorMessage reports it.
        if(IsOpen == false) {
            if(Open() == false) {
                return;
            }
        }
        try {
            comPort.Write(data);
            // sendTime records the last write, and DoEvents pumps window messages after each
            // piece.
            sendTime = Environment.TickCount;
            System.Windows.Forms.Application.DoEvents();
        } catch (Exception e) {
            isOpen = false;
            if(ErrorMessage != null) {
                ErrorMessage(this, "Port.Write(), " + e.Message);
            }
        }
    }

    private void send(byte[] data) {
        if(IsOpen == false) {
            if(Open() == false) {
                return;
            }
        }
        try {
            comPort.Write(data, 0, data.Length);
            sendTime = Environment.TickCount;
            System.Windows.Forms.Application.DoEvents();
        } catch (Exception e) {
            isOpen = false;
            if(ErrorMessage != null) {
                ErrorMessage(this, "Port.Write(), " + e.Message);
            }
        }
    }

    /// <summary>
    /// SerialPort raises this on a worker thread; it clears the reply fields and reads up to eight
    /// waiting bytes, leaving any extra in the port, and on a read error marks the port closed and
    /// reports it.
    /// </summary>
    private void comPort_DataReceived(object sender, SerialDataReceivedEventArgs e) {
        returnValue = "";
        returnArray = "";

        try {
            int bytesRead = comPort.BytesToRead;
            comPort.Read(returnBuffer, 0, Math.Min(bytesRead, returnBuffer.Length));
        } catch(Exception ev) {
            isOpen = false;
            waitTime = 0;
            if(ErrorMessage != null) {
                ErrorMessage(this, "Port.Read(), " + ev.Message);
            }
            return;
        }
        sendTime = 0;
    }

    /// <summary>
    /// Forwards line errors such as framing or overrun by their event type name.
    /// </summary>
    private void comPort_ErrorReceived(object sender, SerialErrorReceivedEventArgs e) {
        if(ErrorMessage != null) {
            ErrorMessage(this, "ErrorReceived(), " + e.EventType.ToString());
        }
    }
}
