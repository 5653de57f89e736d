// Stand-in for the shop's back end (Rentenor API): lenient readers for request bodies. The app
// sends Newtonsoft-serialised models whose key casing varies (clientId, DateOfBirth, NexusNo), so
// every lookup here ignores case and turns numbers, strings and booleans into one another.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace RentenorApi
{
    public static class J
    {
        public static readonly JsonNodeOptions NodeOptions = new JsonNodeOptions { PropertyNameCaseInsensitive = true };

        public static readonly JsonSerializerOptions ReadOptions = new JsonSerializerOptions
        {
            PropertyNameCaseInsensitive = true,
            ReadCommentHandling = JsonCommentHandling.Skip,
            AllowTrailingCommas = true
        };

        public static readonly JsonSerializerOptions WriteOptions = new JsonSerializerOptions
        {
            PropertyNamingPolicy = null,
            DictionaryKeyPolicy = null,
            Encoder = System.Text.Encodings.Web.JavaScriptEncoder.UnsafeRelaxedJsonEscaping
        };

        public static JsonNode Parse(string text)
        {
            return JsonNode.Parse(text, NodeOptions, new JsonDocumentOptions { AllowTrailingCommas = true, CommentHandling = JsonCommentHandling.Skip });
        }

        /// <summary>Follows a dotted path ("attributes.otp"); null when any step is missing.</summary>
        public static JsonNode Get(JsonNode node, string path)
        {
            foreach (var part in path.Split('.'))
            {
                if (node is JsonObject obj && obj.TryGetPropertyValue(part, out var next))
                {
                    node = next;
                }
                else
                {
                    return null;
                }
            }
            return node;
        }

        /// <summary>
        /// Looks a name up in "attributes", then "parameters", then the body itself, since the
        /// app's request models nest their fields under either.
        /// </summary>
        public static JsonNode Param(JsonNode body, string name)
        {
            return Get(body, "attributes." + name) ?? Get(body, "parameters." + name) ?? Get(body, name);
        }

        public static string Str(JsonNode node, string path = null, string fallback = null)
        {
            var value = path == null ? node : Get(node, path);
            if (value is JsonValue v)
            {
                if (v.TryGetValue(out string s))
                {
                    return s;
                }
                return v.ToJsonString().Trim('"');
            }
            return fallback;
        }

        public static string PStr(JsonNode body, string name)
        {
            return Str(Param(body, name));
        }

        public static double Num(JsonNode node, string path = null, double fallback = 0)
        {
            var value = path == null ? node : Get(node, path);
            if (value is JsonValue v)
            {
                if (v.TryGetValue(out double d))
                {
                    return d;
                }
                if (v.TryGetValue(out string s) && double.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out d))
                {
                    return d;
                }
            }
            return fallback;
        }

        public static double PNum(JsonNode body, string name, double fallback = 0)
        {
            return Num(Param(body, name), null, fallback);
        }

        public static bool Bool(JsonNode node, string path = null, bool fallback = false)
        {
            var value = path == null ? node : Get(node, path);
            if (value is JsonValue v)
            {
                if (v.TryGetValue(out bool b))
                {
                    return b;
                }
                if (v.TryGetValue(out string s) && bool.TryParse(s, out b))
                {
                    return b;
                }
            }
            return fallback;
        }

        public static DateTime? Date(JsonNode node, string path = null)
        {
            var s = Str(node, path);
            if (!string.IsNullOrWhiteSpace(s) && DateTime.TryParse(s, CultureInfo.InvariantCulture, DateTimeStyles.AllowWhiteSpaces, out var d))
            {
                return d;
            }
            return null;
        }

        public static List<string> StrList(JsonNode node, string path = null)
        {
            var list = new List<string>();
            if ((path == null ? node : Get(node, path)) is JsonArray arr)
            {
                foreach (var item in arr)
                {
                    var s = Str(item);
                    if (!string.IsNullOrWhiteSpace(s))
                    {
                        list.Add(s.Trim());
                    }
                }
            }
            return list;
        }

        public static JsonArray Arr(JsonNode node, string path = null)
        {
            return (path == null ? node : Get(node, path)) as JsonArray ?? new JsonArray();
        }

        /// <summary>Turns any value (anonymous object, dictionary, record) into a JsonNode.</summary>
        public static JsonNode From(object value)
        {
            return JsonSerializer.SerializeToNode(value, WriteOptions);
        }

        public static string Money(double value)
        {
            return value.ToString("0.00", CultureInfo.InvariantCulture);
        }

        public static bool Empty(string s)
        {
            return string.IsNullOrWhiteSpace(s);
        }

        /// <summary>Compares two names ignoring case, spaces, underscores and a leading "REF".</summary>
        public static string Key(string s)
        {
            if (s == null)
            {
                return string.Empty;
            }
            var chars = new List<char>();
            foreach (var c in s)
            {
                if (char.IsLetterOrDigit(c))
                {
                    chars.Add(char.ToLowerInvariant(c));
                }
            }
            var key = new string(chars.ToArray());
            return key.StartsWith("ref", StringComparison.Ordinal) && key.Length > 3 && !key.StartsWith("refund", StringComparison.Ordinal) ? key.Substring(3) : key;
        }
    }
}
