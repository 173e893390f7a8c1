/*
 * Runs the feedback popup: it sends the fields the window submits to the server and reports the
 * result.
 */
using System.Collections;
using Brivabex.App;
using Brivabex.UI;

namespace Brivabex.Main
{
    public class FeedbackDirector : CoroutineDirector
    {
        private FeedbackWindow m_window;

        public void Start()
        {
            m_window = (FeedbackWindow) Window;
            m_window.OnClickCommitButton += message => CreateCoroutine(CommitFeedback(message));
            // Disposing the window ends this director.
            m_window.OnDisposing += End;
        }

        private IEnumerator CommitFeedback(string[] message)
        {
            // The array order is detail, QQ, phone number, WeChat, as FeedbackWindow builds it.
            var request = AppRuntime.User.CreateUserFeedback(message[0], message[1], message[2], message[3]);
            yield return request;

            var response = (Protocol.Messages.CreateUserFeedbackAck) request.ResponseMessage;
            if (response.R == Protocol.Messages.CreateUserFeedbackAck.Result.Ok)
            {
                yield return MessageBox.Show(AppRuntime.StringTable["FeedbackWindow.CommitSuccess"]);
                m_window.Dispose();
            }
            else
            {
                // On failure the window stays open, and the message key is built from the result
                // name.
                yield return MessageBox.Show(AppRuntime.StringTable[$"CreateUserFeedbackAck.Result.{response.R}"]);
            }
        }
    }
}
