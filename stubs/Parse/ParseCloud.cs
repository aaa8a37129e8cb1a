// Stand-in for the cloud-backend SDK: ParseCloud (server function "SignUp"), ParseConfig, ParseAnalytics, ParseException.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Parse
{
    public static class ParseCloud
    {
        /// <summary>"SignUp" (username, password, other fields) creates the user; a taken name answers {"code": 202, ...}.</summary>
        public static Task<T> CallFunctionAsync<T>(string name, IDictionary<string, object> parameters) => ParseServer.Run(() => name == "SignUp"
            ? (T)(object)ParseServer.SignUp(parameters)
            : throw new ParseException(ParseException.ErrorCode.ScriptFailed, "Invalid function: \"" + name + "\""));
    }

    public class ParseConfig
    {
        readonly Dictionary<string, object> values;

        internal ParseConfig(Dictionary<string, object> values) { this.values = values; }

        /// <summary>The last fetched config, else the one cached on disk by the last good fetch, else empty.</summary>
        public static ParseConfig CurrentConfig => ParseServer.CurrentConfig;

        public static Task<ParseConfig> GetAsync() => ParseServer.Run(ParseServer.FetchConfig);

        public bool TryGetValue<T>(string key, out T result)
        {
            result = default;
            if (!values.TryGetValue(key, out object v)) { return false; }
            try { result = ParseServer.To<T>(v); return true; }
            catch (Exception) { return false; }
        }
    }

    /// <summary>Events are stored as objects of class "_Analytics" (fields event, at, dimensions).</summary>
    public static class ParseAnalytics
    {
        public static Task TrackAppOpenedAsync() => TrackEventAsync("AppOpened");

        public static Task TrackEventAsync(string name, IDictionary<string, string> dimensions = null) => ParseServer.Run(() => ParseServer.Save("_Analytics", null,
            new Dictionary<string, object> { ["event"] = name, ["at"] = DateTime.UtcNow, ["dimensions"] = dimensions ?? new Dictionary<string, string>() }));
    }

    public class ParseException : Exception
    {
        public enum ErrorCode { OtherCause = -1, ConnectionFailed = 100, ObjectNotFound = 101, ScriptFailed = 141, UsernameTaken = 202 }

        public ParseException(ErrorCode code, string message) : base(message) { Code = code; }

        public ErrorCode Code { get; }
    }
}
