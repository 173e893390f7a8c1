/*
 * Holds the tutorial chapters in three arrays and exposes them to the config container as one
 * sequence, concatenating the cat, mouse and Sym3v3 chapters in that order.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using Brivabex.Protocol.Utils;
using FastBuff;
using ProtoSharp;

namespace Brivabex.Protocol.Battle.Tutorials
{
    /// <summary>
    /// 教学章节模板列表。
    /// </summary>
    [FbMessage, ProtoMessage]
    public sealed class TutorialChapterTemplateList : DataConfigContainer<uint, TutorialChapterTemplate>
    {
        [FbField(1), ProtoField(1), XmlArrayItem("Chapter")] public TutorialChapterTemplate[] CatChapters;
        [FbField(2), ProtoField(2), XmlArrayItem("Chapter")] public TutorialChapterTemplate[] MouseChapters;
        [FbField(3), ProtoField(3), XmlArrayItem("Chapter")] public TutorialChapterTemplate[] Sym3v3Chapters;


        public override IEnumerable<TutorialChapterTemplate> GetElements()
        {
            return CatChapters.Concat(MouseChapters).Concat(Sym3v3Chapters);
        }

        public TutorialChapterTemplate GetNextChapter(TutorialChapterTemplate[] chapters, uint currentChapterId)
        {
            // Id 0 means no chapter is done yet and returns the first entry of the given array.
            // Otherwise it looks for the chapter whose Id is one higher, so 3 finds Id 4, and it
            // returns null when there is none.
            return currentChapterId == 0 ? chapters[0] : chapters.FirstOrDefault(c => c.Id == currentChapterId + 1);
        }
    }
}
