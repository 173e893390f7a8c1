/*
 * Plays the ending music for a tutorial chapter and opens a message box whose text key is built
 * from the flags; a cat battle chapter that failed outside review mode reads Guide.CatBattleFail.
 */
using System.Text;
using Brivabex.App;
using Brivabex.Audio;

namespace Brivabex.UI
{
    internal partial class CommonHintWindow
    {
        public void TutorialOver(bool isCat, bool isBattleChapter, bool isChapterCompleted, bool isLastChapter, bool isReviewMode, System.Action<bool> onClose)
        {
            if (isChapterCompleted)
            {
                m_audio.Play("Music", "VictoryEnding");
            }
            else
            {
                m_audio.Play("Music", "FailEnding");
            }

            var sb = new StringBuilder("Guide.").Append(isCat ? "Cat" : "Mouse").Append(isBattleChapter ? "Battle" : string.Empty).Append(isChapterCompleted ? "Complete" : "Fail").Append(isReviewMode ? "Review" : string.Empty);
            var key = sb.ToString();

            string[] ops;
            System.Action<int> onOp;
            // Shows one Ok button, answering false, unless in review mode without a completed
            // battle chapter. In that case Yes and No are offered, and onClose gets true only for
            // No, the option at index 1.
            if (!isReviewMode || (isBattleChapter && isChapterCompleted))
            {
                ops = new[] { AppRuntime.StringTable["PopupBox.Ok"] };
                onOp = i => onClose(false);
            }
            else
            {
                ops = new[] { AppRuntime.StringTable["PopupBox.Yes"], AppRuntime.StringTable["PopupBox.No"] };
                onOp = i => onClose(i == 1);
            }

            MessageBox.Create(AppRuntime.StringTable[key], ops, onOp: onOp);
        }
    }
}
