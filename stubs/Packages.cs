// Stand-ins for Unity's UI, TextMeshPro, Localization (with a string table the host fills) and VFX Graph packages.
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine.Localization.SmartFormat.PersistentVariables;

namespace UnityEngine.UI
{
    public class Image : Component
    {
        public float fillAmount = 1;
        public bool enabled = true;
    }
}

namespace TMPro
{
    public class TMP_Text : UnityEngine.Component
    {
        public UnityEngine.Color color;

        /// <summary>
        /// Unlike TextMeshPro's settable text, this one is read-only and is rebuilt on each read
        /// from the LocalizeStringEvent on the same object.
        /// </summary>
        public string text => GetComponent<UnityEngine.Localization.Components.LocalizeStringEvent>().StringReference.GetLocalizedString();
    }
}

namespace UnityEngine.Localization
{
    public class LocalizedString : Dictionary<string, IVariable>
    {
        public static readonly Dictionary<string, string> Table = new();
        public string TableEntryReference;

        public string GetLocalizedString() => Regex.Replace(Table[TableEntryReference], @"\{(\w+)\}", m => TryGetValue(m.Groups[1].Value, out var variable) ? variable.ToString() : m.Value);
    }
}

namespace UnityEngine.Localization.SmartFormat.PersistentVariables
{
    public interface IVariable { }

    public class Variable<T> : IVariable
    {
        public T Value;

        public override string ToString() => Value.ToString();
    }
}

namespace UnityEngine.Localization.Components
{
    public class LocalizeStringEvent : Component
    {
        public LocalizedString StringReference;
    }
}

namespace UnityEngine.VFX
{
    public class VisualEffect : Component
    {
        private readonly Dictionary<string, object> values = new();
        public string lastEvent;

        public void SetVector4(string name, Vector4 value) => values[name] = value;
        public void SetFloat(string name, float value) => values[name] = value;
        public void SetInt(string name, int value) => values[name] = value;
        /// <summary>
        /// SendEvent only records the name here; no graph runs.
        /// </summary>
        public void SendEvent(string eventName) => lastEvent = eventName;
        public Vector4 GetVector4(string name) => (Vector4)values[name];
        public float GetFloat(string name) => (float)values[name];
        public int GetInt(string name) => (int)values[name];
    }
}

namespace UnityEngine.Serialization
{
    public class FormerlySerializedAsAttribute : System.Attribute
    {
        public FormerlySerializedAsAttribute(string oldName) { }
    }
}

namespace UnityEngine.Video
{
    public class VideoPlayer { }
}
