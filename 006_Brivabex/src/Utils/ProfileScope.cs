/*
 * Disposable scope struct whose constructor and Dispose have empty bodies.
 */
namespace Brivabex.Utils
{
    struct ProfileScope : System.IDisposable
    {
        public ProfileScope(string text)
        {
        }

        public void Dispose()
        {
        }
    }
}
