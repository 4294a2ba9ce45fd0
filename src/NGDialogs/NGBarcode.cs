using System.Windows.Media.Imaging;
using ZXing;
using ZXing.Common;

namespace NGDialogs
{
    /// <summary>
    /// Draws the Code 128 barcodes that the dialogs show and print.
    /// </summary>
    internal static class NGBarcode
    {
        public static WriteableBitmap Draw(string content)
        {
            ZXing.Presentation.BarcodeWriter writer = new ZXing.Presentation.BarcodeWriter();
            writer.Format = BarcodeFormat.CODE_128;
            writer.Options = new EncodingOptions() { Width = 300, Height = 80, Margin = 10 };
            return writer.Write(content);
        }
    }
}
