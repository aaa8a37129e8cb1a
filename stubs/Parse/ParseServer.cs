// Stand-in for the cloud backend's server: an in-process store of classes -> objects, users, session and config,
// persisted as JSON under Folder (data.json, read again when changed from outside; session.json, config.json,
// config.cache.json). Like an online backend it answers a call later: on the engine's frame Latency seconds on.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;

namespace Parse
{
    public static class ParseServer
    {
        internal class Rec { public string Id; public DateTime Created, Updated; public Dictionary<string, object> F = new Dictionary<string, object>(); }

        static readonly object Lock = new object();
        static string folder;
        static Dictionary<string, Dictionary<string, Rec>> classes;
        static DateTime classesRead;
        static ParseUser current;
        static bool sessionRead;
        static ParseConfig config;

        /// <summary>Where the store lives: env RALLERIA_BACKEND, else LocalApplicationData/Ralleria-backend.</summary>
        public static string Folder
        {
            get { lock (Lock) { return folder ??= Environment.GetEnvironmentVariable("RALLERIA_BACKEND") is string s && s.Length > 0 ? s : Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Ralleria-backend"); } }
            set { lock (Lock) { folder = value; Reset(); } }
        }

        /// <summary>Forgets the in-memory state; the next use reloads from Folder.</summary>
        public static void Reset() { lock (Lock) { classes = null; current = null; sessionRead = false; config = null; } }

        static string PathOf(string file) => Path.Combine(Folder, file);

        static Dictionary<string, Rec> Class(string cls)
        {
            DateTime changed = File.GetLastWriteTimeUtc(PathOf("data.json"));
            if (classes == null || changed != classesRead)
            {
                var read = new Dictionary<string, Dictionary<string, Rec>>();
                if (File.Exists(PathOf("data.json")))
                    using (var doc = JsonDocument.Parse(File.ReadAllText(PathOf("data.json"))))
                        foreach (var c in doc.RootElement.EnumerateObject())
                            read[c.Name] = c.Value.EnumerateObject().ToDictionary(o => o.Name, o => new Rec { Id = o.Name,
                                Created = o.Value.GetProperty("createdAt").GetDateTime(), Updated = o.Value.GetProperty("updatedAt").GetDateTime(),
                                F = (Dictionary<string, object>)FromJson(o.Value.GetProperty("fields")) });
                (classes, classesRead) = (read, changed);
            }
            if (!classes.TryGetValue(cls, out var d)) classes[cls] = d = new Dictionary<string, Rec>();
            return d;
        }

        static void Write()
        {
            Directory.CreateDirectory(Folder);
            var root = classes.ToDictionary(c => c.Key, c => c.Value.ToDictionary(o => o.Key, o => new Dictionary<string, object> {
                ["createdAt"] = o.Value.Created, ["updatedAt"] = o.Value.Updated, ["fields"] = ToJson(o.Value.F) }));
            File.WriteAllText(PathOf("data.json"), JsonSerializer.Serialize(root, new JsonSerializerOptions { WriteIndented = true }));
            classesRead = File.GetLastWriteTimeUtc(PathOf("data.json"));
        }

        internal static Rec Save(string cls, string id, Dictionary<string, object> fields)
        {
            lock (Lock)
            {
                var d = Class(cls);
                DateTime now = DateTime.UtcNow;
                Rec r;
                if (id == null) d[(r = new Rec { Id = Guid.NewGuid().ToString("N").Substring(0, 10), Created = now }).Id] = r;
                else if (!d.TryGetValue(id, out r)) throw new ParseException(ParseException.ErrorCode.ObjectNotFound, "Object not found.");
                foreach (var kv in fields) r.F[kv.Key] = Norm(kv.Value);
                r.Updated = now;
                Write();
                return r;
            }
        }

        internal static void Delete(string cls, string id)
        {
            lock (Lock)
            {
                if (id == null || !Class(cls).Remove(id)) throw new ParseException(ParseException.ErrorCode.ObjectNotFound, "Object not found.");
                Write();
            }
        }

        internal static List<ParseObject> Find(string cls, List<KeyValuePair<string, object>> where, string order, int limit)
        {
            lock (Lock)
            {
                // An equality term matches only a stored value equal to it, with numbers compared
                // as doubles, so a list field never matches a single value here; the Parse backend
                // matches an array field that contains the value.
                var rs = Class(cls).Values.Where(r => where.All(w => Same(r.F.GetValueOrDefault(w.Key), Norm(w.Value))));
                if (order != null) rs = rs.OrderBy(r => r.F.GetValueOrDefault(order), Comparer<object>.Create(Cmp));
                if (limit >= 0) rs = rs.Take(limit);
                return rs.Select(r => Make(cls, r)).ToList();
            }
        }

        static ParseObject Make(string cls, Rec r)
        {
            ParseObject o = cls == "_User" ? new ParseUser() : new ParseObject(cls);
            o.ObjectId = r.Id;
            foreach (var kv in r.F) if (!kv.Key.StartsWith("_")) o.fields[kv.Key] = kv.Value;
            return o;
        }

        // Users: class "_User", password kept as SHA-256 of salt+password in the hidden fields _salt/_hashedPassword.
        static string Hash(string salt, string password) => Convert.ToHexString(SHA256.HashData(Encoding.UTF8.GetBytes(salt + password)));

        internal static Dictionary<string, object> SignUp(IDictionary<string, object> p)
        {
            lock (Lock)
            {
                string name = p["username"] as string, password = p["password"] as string;
                if (Class("_User").Values.Any(u => Equals(u.F.GetValueOrDefault("username"), name)))
                    return new Dictionary<string, object> { ["code"] = (long)ParseException.ErrorCode.UsernameTaken, ["message"] = "Account already exists for this username." };
                var f = p.Where(kv => kv.Key != "password").ToDictionary(kv => kv.Key, kv => kv.Value);
                string salt = Guid.NewGuid().ToString("N");
                f["_salt"] = salt;
                f["_hashedPassword"] = Hash(salt, password);
                return new Dictionary<string, object> { ["objectId"] = Save("_User", null, f).Id, ["username"] = name };
            }
        }

        internal static ParseUser LogIn(string name, string password)
        {
            lock (Lock)
            {
                var r = Class("_User").Values.FirstOrDefault(u => Equals(u.F.GetValueOrDefault("username"), name));
                if (r == null || !Equals(r.F.GetValueOrDefault("_hashedPassword"), Hash(r.F["_salt"] as string, password)))
                    throw new ParseException(ParseException.ErrorCode.ObjectNotFound, "invalid login parameters");
                Directory.CreateDirectory(Folder);
                File.WriteAllText(PathOf("session.json"), JsonSerializer.Serialize(new Dictionary<string, string> { ["userId"] = r.Id }));
                sessionRead = true;
                return current = (ParseUser)Make("_User", r);
            }
        }

        internal static void LogOut()
        {
            lock (Lock) { if (File.Exists(PathOf("session.json"))) File.Delete(PathOf("session.json")); current = null; sessionRead = true; }
        }

        internal static ParseUser CurrentUser
        {
            get
            {
                lock (Lock)
                {
                    if (!sessionRead && File.Exists(PathOf("session.json")))
                        using (var doc = JsonDocument.Parse(File.ReadAllText(PathOf("session.json"))))
                            if (Class("_User").TryGetValue(doc.RootElement.GetProperty("userId").GetString(), out var r)) current = (ParseUser)Make("_User", r);
                    sessionRead = true;
                    return current;
                }
            }
        }

        // Config: config.json (flat object) in Folder; each good fetch is cached in config.cache.json.
        internal static ParseConfig FetchConfig()
        {
            lock (Lock)
            {
                if (!File.Exists(PathOf("config.json"))) throw new ParseException(ParseException.ErrorCode.ConnectionFailed, "No config.json in " + Folder);
                string text = File.ReadAllText(PathOf("config.json"));
                config = ReadConfig(text);
                File.WriteAllText(PathOf("config.cache.json"), text);
                return config;
            }
        }

        internal static ParseConfig CurrentConfig
        {
            get
            {
                lock (Lock)
                {
                    if (config == null)
                        try { config = ReadConfig(File.ReadAllText(PathOf("config.cache.json"))); }
                        catch (Exception) { config = new ParseConfig(new Dictionary<string, object>()); }
                    return config;
                }
            }
        }

        static ParseConfig ReadConfig(string text)
        {
            using var doc = JsonDocument.Parse(text);
            return new ParseConfig(FromJson(doc.RootElement) as Dictionary<string, object> ?? throw new ParseException(ParseException.ErrorCode.OtherCause, "config.json is not an object"));
        }

        // Values: integers as long, reals as double, DateTime as UTC, dictionaries/lists as Dictionary<string, object>/List<object>.
        static object Norm(object v)
        {
            switch (Type.GetTypeCode(v?.GetType()))
            {
                case TypeCode.SByte: case TypeCode.Byte: case TypeCode.Int16: case TypeCode.UInt16:
                case TypeCode.Int32: case TypeCode.UInt32: case TypeCode.Int64: case TypeCode.UInt64: return Convert.ToInt64(v);
                case TypeCode.Single: return double.Parse(((float)v).ToString("R", CultureInfo.InvariantCulture), CultureInfo.InvariantCulture);
                case TypeCode.Double: case TypeCode.Decimal: return Convert.ToDouble(v);
                case TypeCode.DateTime: return ((DateTime)v).ToUniversalTime();
            }
            if (v is IDictionary d) { var r = new Dictionary<string, object>(); foreach (DictionaryEntry e in d) r[e.Key.ToString()] = Norm(e.Value); return r; }
            if (v is IEnumerable l && !(v is string)) return l.Cast<object>().Select(Norm).ToList();
            return v;
        }

        static object ToJson(object v) => v switch
        {
            DateTime t => new Dictionary<string, object> { ["__type"] = "Date", ["iso"] = t.ToString("O") },
            Dictionary<string, object> d => d.ToDictionary(kv => kv.Key, kv => ToJson(kv.Value)),
            List<object> l => l.Select(ToJson).ToList(),
            _ => v
        };

        static object FromJson(JsonElement e)
        {
            switch (e.ValueKind)
            {
                case JsonValueKind.Object:
                    if (e.TryGetProperty("__type", out var t) && t.ValueKind == JsonValueKind.String && t.GetString() == "Date")
                        return DateTime.Parse(e.GetProperty("iso").GetString(), CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind);
                    return e.EnumerateObject().ToDictionary(p => p.Name, p => FromJson(p.Value));
                case JsonValueKind.Array: return e.EnumerateArray().Select(FromJson).ToList();
                case JsonValueKind.String: return e.GetString();
                case JsonValueKind.Number: return e.TryGetInt64(out long n) ? n : e.GetDouble();
                case JsonValueKind.True: return true;
                case JsonValueKind.False: return false;
                default: return null;
            }
        }

        static bool IsNum(object v) => v is long || v is double;
        static bool Same(object a, object b) => IsNum(a) && IsNum(b) ? Convert.ToDouble(a) == Convert.ToDouble(b) : Equals(a, b);
        static int Cmp(object a, object b) =>
            a == null || b == null ? (a == null ? 0 : 1) - (b == null ? 0 : 1)
            : IsNum(a) && IsNum(b) ? Convert.ToDouble(a).CompareTo(Convert.ToDouble(b))
            : a is string s && b is string u ? string.CompareOrdinal(s, u)
            : a is IComparable c && a.GetType() == b.GetType() ? c.CompareTo(b) : 0;

        /// <summary>Reads a stored value as T, converting numbers (a stored long/double read as int/float etc.).</summary>
        internal static T To<T>(object v) => v is T t ? t : (T)Convert.ChangeType(v, Nullable.GetUnderlyingType(typeof(T)) ?? typeof(T), CultureInfo.InvariantCulture);

        /// <summary>Seconds (unscaled) from a call to its answer.</summary>
        public const float Latency = 0.3f;

        /// <summary>Does the call's work and completes its task in the frame Latency seconds on, continuing on the
        /// engine's scheduler; a failure faults it with a ParseException.</summary>
        internal static System.Threading.Tasks.Task<T> Run<T>(Func<T> f) => UnityEngine.EngineHost.After(Latency).ContinueWith(_ =>
        {
            // Every call, failing or not, is answered only after the same fixed Latency, while a
            // live backend's reply time varies with the connection.
            try { return f(); }
            catch (Exception e) when (!(e is ParseException)) { throw new ParseException(ParseException.ErrorCode.OtherCause, e.Message); }
        }, UnityEngine.EngineHost.Scheduler);
    }
}
