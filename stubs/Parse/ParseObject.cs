// Stand-in for the cloud-backend SDK: ParseObject, ParseUser, ParseQuery<T> (answered by ParseServer's store).
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Parse
{
    public class ParseObject
    {
        internal readonly Dictionary<string, object> fields = new Dictionary<string, object>();

        public ParseObject(string className) { ClassName = className; }

        public string ClassName { get; }
        public string ObjectId { get; internal set; }

        public object this[string key] { get => fields[key]; set => fields[key] = value; }

        public T Get<T>(string key) => ParseServer.To<T>(fields[key]);

        public Task SaveAsync() => ParseServer.Run(() => ObjectId = ParseServer.Save(ClassName, ObjectId, fields).Id);

        public Task DeleteAsync() => ParseServer.Run(() => { ParseServer.Delete(ClassName, ObjectId); return true; });

        public static ParseQuery<ParseObject> GetQuery(string className) => new ParseQuery<ParseObject>(className);
    }

    public class ParseUser : ParseObject
    {
        public ParseUser() : base("_User") { }

        /// <summary>The logged-in user; the session persists in the server folder across process starts.</summary>
        public static ParseUser CurrentUser => ParseServer.CurrentUser;

        public static Task<ParseUser> LogInAsync(string username, string password) => ParseServer.Run(() => ParseServer.LogIn(username, password));

        public static void LogOut() => ParseServer.LogOut();
    }

    public class ParseQuery<T> where T : ParseObject
    {
        readonly string className;
        List<KeyValuePair<string, object>> where = new List<KeyValuePair<string, object>>();
        string order;
        /// <summary>
        /// A negative limit, the default, returns every match; the Parse backend caps a query
        /// without Limit at 100 results.
        /// </summary>
        int limit = -1;

        public ParseQuery(string className) { this.className = className; }

        ParseQuery<T> With(System.Action<ParseQuery<T>> change)
        {
            var q = (ParseQuery<T>)MemberwiseClone();
            q.where = new List<KeyValuePair<string, object>>(where);
            change(q);
            return q;
        }

        public ParseQuery<T> WhereEqualTo(string key, object value) => With(q => q.where.Add(new KeyValuePair<string, object>(key, value)));
        public ParseQuery<T> OrderBy(string key) => With(q => q.order = key);
        public ParseQuery<T> Limit(int count) => With(q => q.limit = count);

        public Task<IEnumerable<T>> FindAsync() => ParseServer.Run(() => (IEnumerable<T>)ParseServer.Find(className, where, order, limit).Cast<T>().ToList());

        /// <summary>The first match; faults with ParseException (ObjectNotFound) when nothing matches.</summary>
        public Task<T> FirstAsync() => ParseServer.Run(() => ParseServer.Find(className, where, order, 1).Cast<T>().FirstOrDefault()
            ?? throw new ParseException(ParseException.ErrorCode.ObjectNotFound, "No results matched the query."));
    }
}
