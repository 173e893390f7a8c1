/*
 * Lets the player edit and save the on-screen battle control layout. On Awake it takes the user's
 * stored layout JSON, or the client's default when that is empty, and passes it to the window. It
 * then subscribes to the window's reset, save and cancel events. Saving runs as a coroutine that
 * waits for the server's answer and closes the director only when the save succeeded.
 */
using System.Collections;
using Brivabex.App;
using Brivabex.Protocol.Messages;
using Brivabex.UI;

namespace Brivabex.Main
{
    class CustomBattleLayoutDirector : CoroutineDirector
    {
        private CustomBattleLayoutWindow m_window;

        protected override void Awake()
        {
            base.Awake();
            m_window = (CustomBattleLayoutWindow)Window;
            // A null or empty stored layout means the user never saved one, so the configured
            // default is used instead.
            string layoutJson = AppRuntime.User.Entity.Battle.BattleLayout;
            if (string.IsNullOrEmpty(layoutJson))
            {
                layoutJson = AppRuntime.ClientConfig.DefaultBattleLayoutJson;
            }

            m_window.Initialize(layoutJson);
            m_window.OnReset += OnReset;
            // Each save request starts its own coroutine, so the window stays open until the
            // server confirms the save.
            m_window.OnSave += layout => CreateCoroutine(SaveLayout(layout));
            m_window.OnCancel += End;
        }

        private void OnReset()
        {
            // Without a default there is nothing to restore, so the current on-screen layout is
            // left as it is.
            if (string.IsNullOrEmpty(AppRuntime.ClientConfig.DefaultBattleLayoutJson))
            {
                this.LogWarning("No default layout json set");
                return;
            }

            m_window.LoadLayout(AppRuntime.ClientConfig.DefaultBattleLayoutJson);
        }

        private IEnumerator SaveLayout(string layout)
        {
            var request = AppRuntime.User.SaveBattleLayout(layout);
            yield return request;

            var ack = (BattleLayoutSavedEvent)request.ResponseMessage;
            // On any result other than Ok the director stays active and the window remains open.
            // The failure text is formatted with the result code, and the player can retry or
            // cancel.
            if (ack.R == BattleLayoutSavedEvent.Result.Ok)
            {
                End();
            }
            else
            {
                var message = string.Format(AppRuntime.StringTable["CustomBattleLayoutWindow.SaveFail"], ack.R);
                yield return MessageBox.Show(message);
            }
        }
    }
}
