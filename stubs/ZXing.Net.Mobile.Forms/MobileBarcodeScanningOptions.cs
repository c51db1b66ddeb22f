// Stand-in for ZXing.Mobile's scanning options; the app passes none (null).
namespace ZXing.Mobile
{
    public class MobileBarcodeScanningOptions
    {
    }
}
