/*
 * Runs one IRequest to completion as a proc, resending it across dropped or timed-out connections.
 * Each pass of Proc sends the request while the user's stream is connected and waits until it
 * completes, the stream is cleared, or RequestTimeoutSeconds passes; a response ends the loop.
 * Without a response, the stream is dropped and the request is retried after reconnecting: login
 * requests open a new connection, and other requests run a relogin. The first failed pass
 * reconnects at once; every later one first waits for the user to press retry on a timeout message
 * box.
 */
#region Using Directive

using UnityEngine;
using AppRuntime = Brivabex.App.AppRuntime;
using ProtocolMessages = Brivabex.Protocol.Messages;
using System.Collections.Generic;
using System.Diagnostics;

#endregion

namespace Brivabex.Users
{
    internal class RequestDirector : App.ProcDirector
    {
        public static RequestDirector Create(IRequest request)
        {
            RequestDirector director = App.GameDirector.Create<RequestDirector>();
            director.Initialize(request, true);
            return director;
        }

        /// <summary>
        /// Window-less variant used for the nested relogin, so no second waiting window is shown.
        /// </summary>
        private static RequestDirector Create(IRequest request, bool showWindow)
        {
            RequestDirector director = showWindow ? App.GameDirector.Create<RequestDirector>() : App.GameDirector.CreateDefault<RequestDirector>();
            director.Initialize(request, showWindow);
            return director;
        }

        /// <summary>
        /// m_window stays null without a window, and the Unity object checks on it then skip every
        /// indicator call.
        /// </summary>
        protected void Initialize(IRequest request, bool showWindow)
        {
            m_request = request;
            if (showWindow)
            {
                m_window = (UI.WaitingWindow)Window;
            }
        }

        protected override IEnumerable<App.GameDirector> Proc()
        {
            bool retry = false;
            for (; ; )
            {
                if (m_request.User.NetStream != null && m_request.User.NetStream.Connected)
                {
                    if (m_window)
                    {
                        m_window.BeginIndicator(0.5f);
                    }
                    Stopwatch stopwatch = Stopwatch.StartNew();
                    m_request.Send();
                    // The timeout is measured from the send; a cleared stream also ends the wait
                    // early.
                    while (!m_request.IsCompleted && m_request.User.NetStream != null && stopwatch.Elapsed.TotalSeconds < AppRuntime.ClientConfig.RequestTimeoutSeconds)
                    {
                        yield return this;
                    }
                    if (m_window)
                    {
                        m_window.EndIndicator();
                    }
                }

                if (m_request.ResponseMessage != null)
                {
                    break;
                }

                if (m_request.User.NetStream != null)
                {
                    // Clearing the stream makes the next pass reconnect instead of resending on
                    // the old connection.
                    m_request.User.NetStream = null;
                }

                if (retry)
                {
                    string message = AppRuntime.StringTable["RequestDirector.Timeout"];
                    string[] buttons = new[] { AppRuntime.StringTable["PopupBox.Retry"] };
                    using (UI.MessageBox msgBox = UI.MessageBox.Create(message, buttons))
                    {
                        while (msgBox)
                        {
                            yield return this;
                        }
                    }
                }
                else
                {
                    retry = true;
                }

                if (m_window)
                {
                    m_window.BeginIndicator(0.5f);
                }

                if (IsLoginRequest(m_request))
                {
                    // The last argument is true only for a LoginUser request and false for a
                    // ReloginUser.
                    ConnectionDirector connect = ConnectionDirector.Create(m_request.User.Server.Host, m_request.User.Server.Port, m_request.RequestMessage is ProtocolMessages.LoginUser);
                    yield return connect;
                    m_request.User.NetStream = connect.NetStream;
                }
                else
                {
                    IRequest relogin = m_request.User.Relogin();
                    yield return Create(relogin, false);

                    var ack = (ProtocolMessages.ReloginUserAck)relogin.ResponseMessage;
                    // A failed relogin hands over to ResetDirector with the string table entry
                    // keyed by the result name, and stops retrying.
                    if (ack.R != ProtocolMessages.ReloginUserAck.Result.Ok)
                    {
                        yield return App.ResetDirector.Create(AppRuntime.StringTable[string.Format("ReloginUserAck.Result.{0}", ack.R)], UI.PopupBox.Button.Ok);
                        break;
                    }
                }

                if (m_window)
                {
                    m_window.EndIndicator();
                }

                // If reconnecting produced no stream, the request is completed without a response
                // and the loop ends; otherwise it is marked for retry and sent again on the next
                // pass.
                if (m_request.User.NetStream == null)
                {
                    m_request.Complete();
                    break;
                }
                else
                {
                    m_request.Retry();
                }
            }
        }

        private static bool IsLoginRequest(IRequest request)
        {
            return request.RequestMessage is ProtocolMessages.LoginUser || request.RequestMessage is ProtocolMessages.ReloginUser;
        }

        public IRequest Request
        {
            get { return m_request; }
        }

        public override string ToString()
        {
            return string.Format("{0}-{1}", GetType().Name, Request);
        }

        IRequest m_request;

        UI.WaitingWindow m_window;
    }
}
