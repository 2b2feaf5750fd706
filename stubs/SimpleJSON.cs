// Replacement for SimpleJSON: the reading side that the scripts use, handed on to System.Text.Json.
using System.Text.Json;

namespace SimpleJSON
{
    public class JSONNode
    {
        readonly JsonElement element;

        internal JSONNode(JsonElement element) => this.element = element;

        /// <summary>
        /// A missing key gives null here, while SimpleJSON gives a placeholder node that only
        /// compares equal to null.
        /// </summary>
        public JSONNode this[string key] =>
            element.ValueKind == JsonValueKind.Object && element.TryGetProperty(key, out var child) ? new JSONNode(child) : null;

        public bool IsNull => element.ValueKind == JsonValueKind.Null;

        public int AsInt => int.TryParse((string)this, out var value) ? value : 0;

        public static implicit operator string(JSONNode node) =>
            node == null || node.IsNull ? null
            : node.element.ValueKind == JsonValueKind.String ? node.element.GetString() : node.element.GetRawText();
    }

    public static class JSON
    {
        public static JSONNode Parse(string text)
        {
            try
            {
                return new JSONNode(JsonDocument.Parse(text).RootElement);
            }
            catch (JsonException)
            {
                return null;
            }
        }
    }
}
