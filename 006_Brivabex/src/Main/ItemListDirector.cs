/*
 * Ends this director when its item list window starts disposing.
 */
using Brivabex.App;

namespace Brivabex.Main
{
    class ItemListDirector : CoroutineDirector
    {
        void Start()
        {
            ((ItemListWindow)Window).OnDisposing += End;
        }
    }
}
