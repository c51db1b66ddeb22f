// Stand-in for ZXing.Net.Mobile.Forms' scanner page. There is no camera: the host (or a test)
// delivers a scanned text through Scan, which raises OnScanResult as a read QR code would while
// the page is scanning.
using ZXing.Mobile;
using Xamarin.Forms;

namespace ZXing.Net.Mobile.Forms
{
    public delegate void ScanResultDelegate(Result result);

    public class ZXingScannerPage : ContentPage
    {
        public event ScanResultDelegate OnScanResult;

        /// <summary>While true, a scanned code is reported; the page scans from the start.</summary>
        public bool IsScanning { get; set; } = true;

        public ZXingScannerPage(MobileBarcodeScanningOptions options, View customOverlay)
        {
            Content = customOverlay;
        }

        /// <summary>The camera's part: reports <paramref name="text"/> as a scanned QR code.</summary>
        public void Scan(string text)
        {
            if (IsScanning)
                OnScanResult?.Invoke(new Result(text, null, null, BarcodeFormat.QR_CODE));
        }
    }
}
