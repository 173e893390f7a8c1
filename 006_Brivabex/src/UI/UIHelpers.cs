/*
 * Static helpers for Unity UI screens. FillScrollView clones a "Placeholder" child into a scroll
 * view's content and sizes that content for a vertical layout. EnsureScrollViewPosition later
 * scrolls, optionally tweened with DOTween, until a chosen item is in view. WrapNewLine measures
 * text with the component's own generator and puts a line break before a character when the
 * character after it appears in the string table's "Punctuation" entry. The other members set
 * alpha, positions and sizes, move groups of center-anchored RectTransforms by a shared offset
 * computed through GetRect, poll screen orientation in a coroutine, ask an Android plugin about a
 * notch, and switch an effect off for the length of a using block.
 */
using System;
using System.Linq;
using System.Text;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;

using DG.Tweening;
using DG.Tweening.Core;

using Dvm;

using Brivabex.App;

namespace Brivabex.UI
{
    internal static class UIHelpers
    {
        /// <summary>
        /// Calls createElement once per parameter, in enumeration order, with the parameter, the
        /// new clone's transform and its zero-based index (the list count before adding). The
        /// scroll view needs a Viewport/Content child with a Placeholder child and a
        /// VerticalLayoutGroup on Content, otherwise a lookup yields null and the next member
        /// access throws.
        /// </summary>
        public static List<TElement> FillScrollView<TElement, TParam>(Transform scrollView,
            IEnumerable<TParam> createParams, Func<TParam, Transform, int, TElement> createElement)
        {
            var trContent = scrollView.Find("Viewport/Content");

            var gamePlaceholder = trContent.Find("Placeholder").gameObject;

            // Fill elements
            var elementList = new List<TElement>();
            foreach (var v in createParams)
            {
                var trItem = GameObject.Instantiate(gamePlaceholder , trContent);
                // The clone is activated explicitly, so it shows even if the template is inactive.
                trItem.SetActive(true);
                elementList.Add(createElement(v, trItem.transform, elementList.Count));
            }

            var rtContent = trContent.GetComponent<RectTransform>();
            var verticalGroup = trContent.GetComponent<VerticalLayoutGroup>();
            int heightCount = elementList.Count;
            // Height is the top and bottom padding, plus spacing between n items, plus n
            // placeholder heights, so every item is taken to be as tall as the placeholder; e.g.
            // padding 10 and 10, spacing 5 and 3 items of height 100 give 20 + 10 + 300 = 330.
            float setHeight = verticalGroup.padding.top + verticalGroup.padding.bottom
            + (heightCount - 1) * verticalGroup.spacing + heightCount * gamePlaceholder.GetComponent<RectTransform>().rect.height;
            // With no items the formula subtracts one spacing, which goes negative when the
            // padding is smaller than the spacing, so the result is clamped to zero.
            if (setHeight < 0)
                setHeight = 0; 
            rtContent.sizeDelta = new Vector2(0, setHeight);

            // Set scroll view begin from first
            scrollView.GetComponent<ScrollRect>().verticalNormalizedPosition = 1;

            return elementList;
        }

        /// <summary>
        /// Finds the first qualifying entry whose child passes isInterestingItem and works out its
        /// top offset from the layout's padding and spacing. It scrolls only when that row lies
        /// above or below the visible area; if the row is already fully visible, or nothing
        /// matches, the scroll position is left unchanged.
        /// </summary>
        public static void EnsureScrollViewPosition(Transform scrollView, float tweenDuration,
            Func<Transform, bool> isInterestingItem)
        {
            var scrollRect = scrollView.GetComponent<ScrollRect>();
            var content = scrollRect.content;

            // A grid with a fixed column count puts several items on one row, so an entry's
            // position is divided by the column count to get its row; any other layout counts one
            // item per row.
            int itemPerLine = 1;
            float itemHeight = 0.0f, spacing = 0.0f, padding = 0.0f;
            {
                var gridGroup = content.GetComponent<GridLayoutGroup>();
                if (gridGroup != null && gridGroup.constraint == GridLayoutGroup.Constraint.FixedColumnCount)
                    itemPerLine = gridGroup.constraintCount;

                // Spacing and top padding come from a GridLayoutGroup if there is one, else from a
                // VerticalLayoutGroup; with neither they stay 0.
                if (gridGroup)
                {
                    spacing = gridGroup.spacing.y;
                    padding = gridGroup.padding.top;
                }
                else
                {
                    var verticalGroup = content.GetComponent<VerticalLayoutGroup>();
                    if (verticalGroup)
                    {
                        spacing = verticalGroup.spacing;
                        padding = verticalGroup.padding.top;
                    }
                }
            }

            int index = -1;
            {
                int lineIndex = 0;
                // lineIndex counts only active entries that have exactly one child, so skipped
                // entries don't shift the computed positions.
                foreach (RectTransform childLine in content)
                {
                    if (!childLine.gameObject.activeSelf)
                        continue;

                    // "Placeholder" does not have a line
                    if (childLine.childCount != 1)
                        continue;

                    // Only the first match is used; later entries are still counted, but index
                    // stays fixed once set.
                    if (index == -1 && isInterestingItem(childLine.GetChild(0)))
                    {
                        // E.g. with 3 columns, the eighth counted entry (lineIndex 7) lies on row
                        // 7 / 3 = 2.
                        index = lineIndex / itemPerLine;
                        itemHeight = childLine.GetComponent<RectTransform>().rect.height;
                    }

                    lineIndex++;
                }
            }

            if (index >= 0)
            {
                float contentHeight = content.rect.height;
                float viewportHeight = scrollRect.viewport.rect.height;

                // Offset of the row's top below the content's top; e.g. row 2, item height 100,
                // spacing 10 and padding 20 give 200 + 20 + 20 = 240.
                float itemTopPosition = index * itemHeight + spacing * index + padding;

                float viewportTop = content.anchoredPosition.y;
                // content.anchoredPosition.y is taken as the viewport top's distance below the
                // content top; viewportBottom is the largest item top at which the whole row still
                // fits.
                float viewportBottom = viewportTop + viewportHeight - itemHeight;

                float alpha;
                // An item above the view gets its top aligned with the viewport top, and one below
                // gets its bottom aligned with the viewport bottom; alpha is that target as a
                // fraction of the scrollable range. E.g. top 240, view top 0, viewport 300, item
                // 100 and content 1000: 240 > 200, so alpha = 40 / 700 ≈ 0.057.
                if (itemTopPosition < viewportTop)
                    alpha = itemTopPosition / (contentHeight - viewportHeight);
                else if (itemTopPosition > viewportBottom)
                    alpha = (itemTopPosition - viewportHeight + itemHeight) / (contentHeight - viewportHeight);
                else
                    return;

                // verticalNormalizedPosition is 1 at the top, hence 1 - alpha; a positive duration
                // animates there, while zero or less jumps straight there.
                if (tweenDuration > 0)
                {
                    DOTween.To(
                        () => scrollRect.verticalNormalizedPosition,
                        x => scrollRect.verticalNormalizedPosition = x,
                        1 - alpha,
                        tweenDuration);
                }
                else
                {
                    scrollRect.verticalNormalizedPosition = 1 - alpha;
                }
            }
        }

        /// <summary>
        /// Color is a struct, so it is copied, changed and assigned back; assigning text.color.a
        /// directly would not compile.
        /// </summary>
        public static void SetAlpha(this Text text, float alpha)
        {
            var color = text.color;
            color.a = alpha;
            text.color = color;
        }

        /// <summary>
        /// Rebuilds content one character at a time, keeping a running line width from the
        /// generator's glyph widths. When a character would overflow and the character after it is
        /// listed in the "Punctuation" entry, a '\n' goes in before it, so that character and the
        /// punctuation start the new line together. Other overflowing characters are appended
        /// without a break, and only the width bookkeeping changes.
        /// </summary>
        public static void WrapNewLine(this Text text, string content)
        {
            // Null or empty text is assigned as is, because the code below reads content[0].
            if (string.IsNullOrEmpty(content))
            {
                text.text = content;
                return;
            }

            var rectTransform = text.rectTransform;
            var size = rectTransform.rect.size;
            var setting = text.GetGenerationSettings(size);

            // Vertical overflow is allowed, so the rect height doesn't limit the layout that is
            // measured.
            setting.verticalOverflow = VerticalWrapMode.Overflow;

            var generation = text.cachedTextGenerator;
            generation.Populate(content, setting);

            // The rect width is multiplied by the settings' scaleFactor so it can be compared with
            // the generator's character widths.
            var maxWidth = size.x * setting.scaleFactor;

            var builder = new StringBuilder();
            builder.Append(content[0]);

            // The first character is always appended and counted, which is why the loop starts at
            // 1.
            var lineWidth = generation.characters[0].charWidth;
            for (int i = 1; i < content.Length; ++i)
            {
                // noNext marks the last character: no look-ahead width is added for it, and
                // neither the newline nor the punctuation check applies.
                bool noNext = i >= content.Length - 1;

                // An explicit newline is kept and resets the line width.
                if (!noNext && content[i] == '\n')
                {
                    lineWidth = 0;
                    builder.Append(content[i]);
                    continue;
                }

                float[] nextWidths = new float[1];
                if (!noNext)
                    nextWidths[0] = generation.characters[i + 1].charWidth;
                else
                    nextWidths[0] = 0;

                if (lineWidth + generation.characters[i].charWidth + nextWidths[0] <= maxWidth)
                {
                    builder.Append(content[i]);
                    lineWidth += generation.characters[i].charWidth;
                    continue;
                }

                bool injectNewLine = false;
                if (!noNext)
                {
                    // Read from the string table on each overflow; the break goes in before the
                    // current character, which then starts the new line with its own width.
                    string punctuation = AppRuntime.StringTable["Punctuation"];
                    if (punctuation.IndexOf(content[i + 1]) >= 0)
                    {
                        injectNewLine = true;
                        lineWidth = generation.characters[i].charWidth;
                    }
                }

                // With no break injected, the width either restarts at this character, when adding
                // it alone overflows, or keeps accumulating.
                if (injectNewLine)
                {
                    builder.Append('\n');
                }
                else if (lineWidth + generation.characters[i].charWidth > maxWidth)
                {
                    lineWidth = generation.characters[i].charWidth;
                }
                else
                {
                    lineWidth += generation.characters[i].charWidth;
                }

                builder.Append(content[i]);
            }
            text.text = builder.ToString();
        }

        /// <summary>
        /// Same copy, change and assign pattern as the Text overload.
        /// </summary>
        public static void SetAlpha(this Image image, float alpha)
        {
            var color = image.color;
            color.a = alpha;
            image.color = color;
        }

        /// <summary>
        /// Same copy, change and assign pattern, applied to the renderer's color.
        /// </summary>
        public static void SetAlpha(this SpriteRenderer renderer, float alpha)
        {
            var color = renderer.color;
            color.a = alpha;
            renderer.color = color;
        }

        /// <summary>
        /// Moves every rect by one shared offset so the bounding box of their GetRect rectangles is
        /// centered on the parent's center, on the chosen axes only. Both anchors of every rect
        /// must be at (0.5, 0.5), so that anchoredPosition is measured from the parent's center.
        /// rects is enumerated three times, so it must yield the same items each time; an empty
        /// sequence leaves the offset at zero.
        /// </summary>
        public static void CenterRects(IEnumerable<RectTransform> rects, bool centerX, bool centerY)
        {
            if (!centerX && !centerY)
                throw new System.ArgumentException("Neither centerX nor centerY set");

            var centerPosition = new Vector2(0.5f, 0.5f);

            if (rects.Any(x => x.anchorMin != centerPosition || x.anchorMax != centerPosition))
                throw new ArgumentException("The anchored position of a RectTransform is not (0.5, 0.5)");

            // Minimal rectangle of whole views
            Rect minRect = Rect.zero;

            {
                // The first rect seeds the box, so Rect.zero doesn't pull the origin into it; each
                // later rect only grows it.
                bool first = true;
                foreach (var rt in rects)
                {
                    Rect rect = GetRect(rt);

                    if (first)
                    {
                        minRect = rect;
                        first = false;
                    }
                    else
                    {
                        if (rect.xMin < minRect.xMin)
                            minRect.xMin = rect.xMin;
                        if (rect.yMin < minRect.yMin)
                            minRect.yMin = rect.yMin;

                        if (rect.xMax > minRect.xMax)
                            minRect.xMax = rect.xMax;
                        if (rect.yMax > minRect.yMax)
                            minRect.yMax = rect.yMax;
                    }
                }
            }

            // E.g. a box spanning x from -50 to 150 has center 50, so every rect moves by -50 on
            // x.
            Vector2 offset = -minRect.center;

            if (!centerX)
                offset.x = 0;
            if (!centerY)
                offset.y = 0;

            foreach (var rt in rects)
            {
                rt.anchoredPosition += offset;
            }
        }

        /// <summary>
        /// Rectangle in the parent's anchor space: the anchored position minus the pivot's share of
        /// the size. Anchors must coincide so that sizeDelta equals the real size; e.g. position
        /// (100, 0), size (40, 20) and pivot (0.5, 0.5) give x 80..120 and y -10..10.
        /// </summary>
        public static Rect GetRect(RectTransform rt)
        {
            if (rt.anchorMin != rt.anchorMax)
                throw new InvalidOperationException("Can't work for such RectTransform");

            var anchoredPosition = rt.anchoredPosition;
            var sizeDelta = rt.sizeDelta;

            return new Rect(anchoredPosition.x - sizeDelta.x * rt.pivot.x,
                            anchoredPosition.y - sizeDelta.y * rt.pivot.y,
                            sizeDelta.x, sizeDelta.y);
        }

        /// <summary>
        /// Vector properties are reassigned whole, changing one world-space coordinate and keeping
        /// the others.
        /// </summary>
        public static void SetPositionX(this Transform t, float x)
        {
            t.position = new Vector3(x, t.position.y, t.position.z);
        }

        public static void SetPositionY(this Transform t, float y)
        {
            t.position = new Vector3(t.position.x, y, t.position.z);
        }

        public static void SetAnchoredPositionX(this RectTransform t, float x)
        {
            t.anchoredPosition = new Vector2(x, t.anchoredPosition.y);
        }

        public static void SetAnchoredPositionY(this RectTransform t, float y)
        {
            t.anchoredPosition = new Vector2(t.anchoredPosition.x, y);
        }

        /// <summary>
        /// sizeDelta equals the width or height only when the anchors coincide; with stretched
        /// anchors it is an offset from the anchor span.
        /// </summary>
        public static void SetWidth(this RectTransform t, float width)
        {
            t.sizeDelta = new Vector2(width, t.sizeDelta.y);
        }

        public static void SetHeight(this RectTransform t, float height)
        {
            t.sizeDelta = new Vector2(t.sizeDelta.x, height);
        }

        /// <summary>
        /// The coroutine runs on mb, so it lasts only as long as Unity keeps running mb's
        /// coroutines.
        /// </summary>
        public static void CheckDeviceOrientation(MonoBehaviour mb, Action<ScreenOrientation> onRotation)
        {
            mb.StartCoroutine(CheckDeviceOrientation(onRotation));
        }

        /// <summary>
        /// Reports the current orientation at once, then checks once a second and calls onRotation
        /// only when the orientation differs from the last one reported; the loop never ends on its
        /// own.
        /// </summary>
        private static System.Collections.IEnumerator CheckDeviceOrientation(Action<ScreenOrientation> onRotation)
        {
            var lastOrientation = Screen.orientation;
            onRotation(lastOrientation);

            var wait = new WaitForSeconds(1);
            while (true)
            {
                yield return wait;

                if (Screen.orientation == lastOrientation)
                    continue;

                lastOrientation = Screen.orientation;

                onRotation(lastOrientation);
            }
        }

        /// <summary>
        /// Builds a static method name, "HasNotchIn" plus the matched TargetDevice entry with its
        /// first letter capitalized, and calls it on an Android plugin class with the current
        /// activity. A model with no match returns false without any call; an exception from the
        /// Java bridge is logged as a warning and also yields false.
        /// </summary>
        public static bool GetNotch()
        {
            string deviceModel = DeviceModel();
            if(!string.IsNullOrEmpty(deviceModel))
            {
                try
                {
                    string methodName = string.Format("HasNotchIn{0}",deviceModel.Substring(0,1).ToUpper()+deviceModel.Substring(1,deviceModel.Length-1));
                    AndroidJavaClass UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
                    AndroidJavaObject activity = UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
                    AndroidJavaObject AndroidPlugins = new AndroidJavaObject("com.cm.androidplugins.AndroidPlugins");
                    bool result = AndroidPlugins.CallStatic<bool>(methodName, activity);
                    return result;
                }
                catch(System.Exception e)
                {
                    Debug.LogWarning(e.ToString());
                }
            }
            return false;
        }
        /// <summary>
        /// Lowercase entries matched against the lowercased model name; the matched entry also
        /// becomes the suffix of the plugin method name.
        /// </summary>
        private static readonly string[] TargetDevice = new string[]{"huawei","xiaomi","oppo","vivo"};
        /// <summary>
        /// Get The Device model
        /// </summary> 
        private static string DeviceModel()
        {
            // Returns the first entry, in array order, that occurs as a substring of the model
            // name, or null if none does.
            string devicemodel = SystemInfo.deviceModel.ToLower();
            foreach(string str in TargetDevice)
            {
                if(devicemodel.Contains(str))
                {
                    return str;
                }
            }
            return null;
        }
        /// <summary>
        /// Calls the action with false when constructed and with true on Dispose, so a using block
        /// switches an effect off for its scope; disposing again calls the action with true again.
        /// </summary>
        public struct EffectToggle : IDisposable
        {
            private Action<bool> m_effectEnable;
            public EffectToggle(Action<bool> action)
            {
                m_effectEnable = action;
                m_effectEnable(false);
            }

            public void Dispose()
            {
                m_effectEnable(true);
            }
        }
    }
}
