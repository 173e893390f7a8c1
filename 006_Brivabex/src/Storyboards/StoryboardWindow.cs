/*
 * Window whose skip button runs the OnClickSkipButton callback, if set, and then disposes the
 * window.
 */
using Brivabex.UI;
using System;
using UnityEngine;

namespace Brivabex.Storyboards
{
    internal class StoryboardWindow : Window
    {
        public Action OnClickSkipButton;

        public void Event_OnClickSkipButton()
        {
            if (OnClickSkipButton != null)
            {
                OnClickSkipButton();
            }
            Dispose();
        }
    }
}
