using System;
using System.IO.Ports;

// Custom Serial Port Class.
//

class USBSerialPort : SerialPort {
    //Mono's SerialPort throws on setting this; 1, the value set, is SerialPort's default
    public new int ReceivedBytesThreshold { get; set; }

    /// <summary>
    /// The finalizer is suppressed on BaseStream while the port is open and re-registered on
    /// dispose. BaseStream throws when the port is not open, so that exception is ignored.
    /// </summary>
    public new void Open() {
        base.Open();
        try {
            GC.SuppressFinalize(this.BaseStream); //suppresses unwanted finalizer error
        }
        catch (Exception) { }
    }

    public new void Dispose() {
        Dispose(true);
    }

    protected override void Dispose(bool disposing) {
        if (disposing && this.Container != null) {
            this.Container.Dispose();
        }
        try {
            GC.ReRegisterForFinalize(this.BaseStream);
        }
        catch (Exception) { }
        base.Dispose(disposing);
    }
}
