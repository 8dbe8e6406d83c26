// Stand-in for TextMeshPro (TMPro): texts, dropdowns and input validators keep their state only;
// not the real TextMeshPro library.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
    public class TMP_Text : Graphic
    {
        public string text = "";
        public float fontSize = 36;
        public float alpha { get => color.a; set => color = new Color(color.r, color.g, color.b, value); }
        public Material fontMaterial = new Material();
        public void SetText(string value) => text = value;
    }
    public class TextMeshProUGUI : TMP_Text { }
    public class TextMeshPro : TMP_Text { }

    public class TMP_Dropdown : Behaviour
    {
        public class OptionData { public string text; public OptionData(string text) { this.text = text; } }
        public List<OptionData> options = new List<OptionData>();
        /// <summary>
        /// A plain field: setting it neither clamps nor raises onValueChanged, unlike
        /// TMP_Dropdown's value property.
        /// </summary>
        public int value;
    }

    public abstract class TMP_InputValidator : ScriptableObject
    {
        public abstract char Validate(ref string text, ref int pos, char ch);
    }
}
