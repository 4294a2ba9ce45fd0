// Stand-in for the scanner driver and the scanners attached over USB, Bluetooth and RS232, which
// these machines lack. It keeps the devices in an XML devices file and writes every change back.
namespace ScannerDriver
{
    public class DeviceStore
    {
    }
}
