/*
 * Ends this director when its window, cast to QRCodeWindow, begins disposing.
 */
using Brivabex.App;

namespace Brivabex.Main
{
    internal class QRCodeDirector : CoroutineDirector
    {
        #region Private Methods

        private void Start()
        {
            ((QRCodeWindow)Window).OnDisposing += End;
        }

        #endregion Private Methods
    }
} // namespace Cm.Main
