/*
 * Input field that strips UTF-16 surrogate code units, such as the halves of emoji pairs, from its
 * text while the content type is Standard.
 */
namespace Brivabex.UI
{
    using UnityEngine.UI;
    using System.Text.RegularExpressions;
    using UnityEngine;

    internal class CmInputField : InputField
    {
        protected override void Start()
        {
            base.Start();
            onValueChanged.AddListener(OnValueChanged);
        }

        private void OnValueChanged(string value)
        {
            if (contentType == ContentType.Standard)
            {
                text = Regex.Replace(value, @"\p{Cs}", string.Empty);
            }
        }
    }
}
