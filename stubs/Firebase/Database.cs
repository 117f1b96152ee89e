// Small working replacement for Firebase Realtime Database: an in-memory JSON tree.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.Json;
using System.Threading.Tasks;

namespace Firebase.Database
{
    /// <summary>
    /// The database. Inner nodes are Dictionary&lt;string, object&gt;, leaves are string, bool, long
    /// or double; like Firebase it never stores empty nodes.
    /// </summary>
    public class FirebaseDatabase
    {
        const string PushChars = "-0123456789ABCDEFGHIJKLMNOPQRSTUVWXYZ_abcdefghijklmnopqrstuvwxyz";
        static readonly FirebaseDatabase instance = new FirebaseDatabase();

        object root;
        long pushCount;
        readonly List<Listener> listeners = new List<Listener>();

        public static FirebaseDatabase DefaultInstance => instance;

        public DatabaseReference RootReference => new DatabaseReference(this, "");

        public DatabaseReference GetReference(string path) => new DatabaseReference(this, Join("", path));

        /// <summary>Stand-in hook: empties the tree and drops the listeners.</summary>
        public static void Reset()
        {
            instance.root = null;
            instance.pushCount = 0;
            instance.listeners.Clear();
        }

        /// <summary>Joins slash paths, dropping empty parts: ("a/", "/b/c/") gives "a/b/c".</summary>
        internal static string Join(string path, string child) =>
            string.Join("/", (path + "/" + child).Split('/', StringSplitOptions.RemoveEmptyEntries));

        internal static string KeyOf(string path) => path == "" ? null : path.Substring(path.LastIndexOf('/') + 1);

        /// <summary>The node at path under node, or null.</summary>
        internal static object At(object node, string path)
        {
            foreach (string key in path.Split('/', StringSplitOptions.RemoveEmptyEntries))
            {
                Dictionary<string, object> dict = node as Dictionary<string, object>;
                if (dict == null || !dict.TryGetValue(key, out node))
                {
                    return null;
                }
            }
            return node;
        }

        /// <summary>A copy of the value at path, so later writes don't reach it.</summary>
        internal object Read(string path) => Copy(At(root, path));

        internal void Write(string path, object value)
        {
            root = Put(root, path.Split('/', StringSplitOptions.RemoveEmptyEntries), 0, value);
            foreach (Listener l in listeners.ToArray())
            {
                string p = l.Query.Path;
                if (p == "" || path == "" || p == path || p.StartsWith(path + "/") || path.StartsWith(p + "/"))
                {
                    Check(l, false);
                }
            }
        }

        // Sets keys[i..] under node to value (null removes) and returns the new node; emptied nodes go.
        static object Put(object node, string[] keys, int i, object value)
        {
            if (i == keys.Length)
            {
                return value;
            }
            Dictionary<string, object> dict = node as Dictionary<string, object>;
            if (dict == null)
            {
                if (value == null)
                {
                    return node;
                }
                dict = new Dictionary<string, object>();
            }
            dict.TryGetValue(keys[i], out object child);
            object updated = Put(child, keys, i + 1, value);
            if (updated == null)
            {
                dict.Remove(keys[i]);
            }
            else
            {
                dict[keys[i]] = updated;
            }
            return dict.Count == 0 ? null : dict;
        }

        internal string NextPushKey()
        {
            // 8 "time" characters then 12 counter characters, all in ascending ASCII order.
            long n = pushCount++;
            // Firebase push ids take 8 characters from the current time and 12 random ones. Here
            // both parts come from a per-database counter that Reset clears, so ids repeat after a
            // Reset but still sort in creation order.
            return Encode(1500000000000 + n, 8) + Encode(n, 12);
        }

        static string Encode(long v, int width)
        {
            char[] c = new char[width];
            for (int i = width - 1; i >= 0; i--)
            {
                c[i] = PushChars[(int)(v % 64)];
                v /= 64;
            }
            return new string(c);
        }

        internal static object Copy(object node)
        {
            Dictionary<string, object> dict = node as Dictionary<string, object>;
            return dict == null ? node : dict.ToDictionary(p => p.Key, p => Copy(p.Value));
        }

        static bool Same(object a, object b)
        {
            Dictionary<string, object> da = a as Dictionary<string, object>;
            Dictionary<string, object> db = b as Dictionary<string, object>;
            if (da == null || db == null)
            {
                return Equals(a, b);
            }
            return da.Count == db.Count && da.All(p => db.TryGetValue(p.Key, out object v) && Same(p.Value, v));
        }

        /// <summary>Integral numbers are kept as long, others as double.</summary>
        internal static object Number(double d) => d == Math.Floor(d) && Math.Abs(d) < 9e18 ? (object)(long)d : d;

        /// <summary>
        /// Writes accept only null, string, bool, int and float here. A long, double, dictionary,
        /// list or any other type throws ArgumentException, which SetValueAsync returns as a
        /// faulted task, while Firebase stores those types too.
        /// </summary>
        internal static object FromObject(object value)
        {
            switch (value)
            {
                case null: return null;
                case string s: return s;
                case bool b: return b;
                case int i: return (long)i;
                case float f: return Number(double.Parse(f.ToString(CultureInfo.InvariantCulture), CultureInfo.InvariantCulture));
            }
            throw new ArgumentException("Unsupported value type: " + value.GetType());
        }

        internal static object FromJson(JsonElement e)
        {
            switch (e.ValueKind)
            {
                case JsonValueKind.Object: return Node(e.EnumerateObject().Select(p => (p.Name, FromJson(p.Value))));
                case JsonValueKind.Array: return Node(e.EnumerateArray().Select((v, i) => (i.ToString(), FromJson(v))));
                case JsonValueKind.String: return e.GetString();
                case JsonValueKind.Number: return e.TryGetInt64(out long l) ? l : Number(e.GetDouble());
                case JsonValueKind.True: return true;
                case JsonValueKind.False: return false;
            }
            return null;
        }

        static object Node(IEnumerable<(string, object)> items)
        {
            Dictionary<string, object> dict = new Dictionary<string, object>();
            foreach ((string key, object value) in items)
            {
                if (value != null)
                {
                    dict[key] = value;
                }
            }
            return dict.Count == 0 ? null : dict;
        }

        // Listeners: each remembers what it last reported and is checked after every related write.
        class Listener
        {
            public Query Query;
            public Delegate Handler;
            public bool IsValue;
            public object Last;
            public HashSet<string> Known = new HashSet<string>();
        }

        internal void AddListener(Query query, Delegate handler, bool isValue)
        {
            Listener l = new Listener { Query = query, Handler = handler, IsValue = isValue };
            listeners.Add(l);
            Check(l, true);
        }

        internal void RemoveListener(Query query, Delegate handler, bool isValue)
        {
            listeners.Remove(listeners.FirstOrDefault(l =>
                l.IsValue == isValue && l.Query.Spec == query.Spec && l.Handler.Equals(handler)));
        }

        void Check(Listener l, bool first)
        {
            object now = l.Query.Compute();
            if (l.IsValue)
            {
                if (first || !Same(now, l.Last))
                {
                    l.Last = now;
                    Deliver(l, new ValueChangedEventArgs(new DataSnapshot(KeyOf(l.Query.Path), Copy(now))));
                }
                return;
            }
            HashSet<string> keys = new HashSet<string>();
            foreach (DataSnapshot child in new DataSnapshot(null, now).Children)
            {
                keys.Add(child.Key);
                if (!l.Known.Contains(child.Key))
                {
                    Deliver(l, new ChildChangedEventArgs(child));
                }
            }
            l.Known = keys;
        }

        void Deliver<T>(Listener l, T args) where T : EventArgs
        {
            UnityEngine.Engine.Post(() =>
            {
                if (listeners.Contains(l))
                {
                    ((EventHandler<T>)l.Handler)(l.Query, args);
                }
            });
        }
    }

    /// <summary>A read of a location, optionally filtered with OrderByChild(..).EqualTo(..).</summary>
    public class Query
    {
        internal readonly FirebaseDatabase Db;
        internal readonly string Path;
        readonly string orderBy;
        readonly object equal;

        internal Query(FirebaseDatabase db, string path, string orderBy, object equal)
        {
            Db = db;
            Path = path;
            this.orderBy = orderBy;
            this.equal = equal;
        }

        internal string Spec => Path + "|" + orderBy + "|" + (equal == null ? "" : equal.GetType().Name + ":" + equal);

        public Query OrderByChild(string path) => new Query(Db, Path, path, null);

        /// <summary>
        /// Only the double and bool overloads of EqualTo exist here. Firebase also offers
        /// EqualTo(string), OrderByKey, OrderByValue, StartAt, EndAt and the LimitTo methods.
        /// </summary>
        public Query EqualTo(double value) => new Query(Db, Path, orderBy, FirebaseDatabase.Number(value));

        public Query EqualTo(bool value) => new Query(Db, Path, orderBy, value);

        public Task<DataSnapshot> GetValueAsync() => Task.FromResult(new DataSnapshot(FirebaseDatabase.KeyOf(Path), Compute()));

        public event EventHandler<ValueChangedEventArgs> ValueChanged
        {
            add { Db.AddListener(this, value, true); }
            remove { Db.RemoveListener(this, value, true); }
        }

        /// <summary>
        /// ChildAdded is the only child event here, fired for keys missing at the previous check.
        /// Firebase also raises ChildChanged, ChildRemoved and ChildMoved.
        /// </summary>
        public event EventHandler<ChildChangedEventArgs> ChildAdded
        {
            add { Db.AddListener(this, value, false); }
            remove { Db.RemoveListener(this, value, false); }
        }

        /// <summary>A fresh copy of what this query sees: the node, or its matching children.</summary>
        internal object Compute()
        {
            object node = Db.Read(Path);
            if (equal == null)
            {
                return node;
            }
            Dictionary<string, object> dict = node as Dictionary<string, object>;
            if (dict == null)
            {
                return null;
            }
            Dictionary<string, object> hits = dict.Where(p => Equals(FirebaseDatabase.At(p.Value, orderBy ?? ""), equal))
                .ToDictionary(p => p.Key, p => p.Value);
            return hits.Count == 0 ? null : hits;
        }
    }

    public class DatabaseReference : Query
    {
        internal DatabaseReference(FirebaseDatabase db, string path) : base(db, path, null, null)
        {
        }

        public string Key => FirebaseDatabase.KeyOf(Path);

        public DatabaseReference Child(string path) => new DatabaseReference(Db, FirebaseDatabase.Join(Path, path));

        public DatabaseReference Push() => Child(Db.NextPushKey());

        public Task SetValueAsync(object value)
        {
            try
            {
                Db.Write(Path, FirebaseDatabase.FromObject(value));
                // The write is applied at once and the task is already complete when it is
                // returned, with no server round trip as in Firebase. Listeners still hear of the
                // change only later, through Engine.Post.
                return Task.CompletedTask;
            }
            catch (ArgumentException e)
            {
                return Task.FromException(e);
            }
        }

        public Task SetRawJsonValueAsync(string json)
        {
            try
            {
                using (JsonDocument doc = JsonDocument.Parse(json))
                {
                    Db.Write(Path, FirebaseDatabase.FromJson(doc.RootElement));
                }
                return Task.CompletedTask;
            }
            catch (JsonException e)
            {
                return Task.FromException(e);
            }
        }
    }

    /// <summary>An immutable copy of the data at a location.</summary>
    public class DataSnapshot
    {
        internal DataSnapshot(string key, object value)
        {
            Key = key;
            Value = value;
        }

        public string Key { get; }

        /// <summary>string, bool, long or double; Dictionary&lt;string, object&gt; for an inner node; null when missing.</summary>
        public object Value { get; }

        public long ChildrenCount => (Value as Dictionary<string, object>)?.Count ?? 0;

        /// <summary>Ordered by key: integer keys numerically first, then the rest in ordinal order.</summary>
        public IEnumerable<DataSnapshot> Children
        {
            get
            {
                Dictionary<string, object> dict = Value as Dictionary<string, object>;
                if (dict == null)
                {
                    return new List<DataSnapshot>();
                }
                return dict.Keys.OrderBy(k => IntKey(k) == null ? 1 : 0).ThenBy(k => IntKey(k) ?? 0)
                    .ThenBy(k => k, StringComparer.Ordinal).Select(k => new DataSnapshot(k, dict[k])).ToList();
            }
        }

        static long? IntKey(string key)
        {
            bool ok = int.TryParse(key, NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture, out int n);
            return ok && n.ToString(CultureInfo.InvariantCulture) == key ? n : (long?)null;
        }

        public DataSnapshot Child(string path)
        {
            string p = FirebaseDatabase.Join("", path);
            return new DataSnapshot(FirebaseDatabase.KeyOf(p), FirebaseDatabase.At(Value, p));
        }

        public bool HasChild(string path) => Child(path).Value != null;
    }

    public sealed class DatabaseError
    {
        /// <summary>
        /// Message is never set here, and the DatabaseError of every event argument stays null. A
        /// listener is never cancelled with an error, as Firebase can do.
        /// </summary>
        public string Message { get; }
    }

    public sealed class ValueChangedEventArgs : EventArgs
    {
        internal ValueChangedEventArgs(DataSnapshot snapshot)
        {
            Snapshot = snapshot;
        }

        public DataSnapshot Snapshot { get; }
        public DatabaseError DatabaseError { get; }
    }

    public sealed class ChildChangedEventArgs : EventArgs
    {
        internal ChildChangedEventArgs(DataSnapshot snapshot)
        {
            Snapshot = snapshot;
        }

        public DataSnapshot Snapshot { get; }
        public DatabaseError DatabaseError { get; }
    }
}
