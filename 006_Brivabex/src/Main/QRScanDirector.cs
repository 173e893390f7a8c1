/*
 * Waits for its QRScanWindow to be disposed, then copies the window's scanned value into ScanValue
 * and ends itself.
 */
using Brivabex.App;

namespace Brivabex.Main
{
    class QRScanDirector : CoroutineDirector
    {
        public string ScanValue { get; private set; }

        void Start()
        {
            ((QRScanWindow)Window).OnDisposing += OnWindowDisposing;
        }

        void OnWindowDisposing()
        {
            ScanValue = ((QRScanWindow)Window).ScaneValue;
            End();
        }
    }
}
