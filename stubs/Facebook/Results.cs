// Stand-in for the Facebook.Unity result types: a plain stand-in. A result has an error (null on
// success), a cancelled flag, its data as a dictionary and that data as raw JSON text.
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Facebook.Unity
{
    public interface IResult
    {
        string Error { get; }
        bool Cancelled { get; }
        IDictionary<string, object> ResultDictionary { get; }
        string RawResult { get; }
    }

    public interface ILoginResult : IResult
    {
        AccessToken AccessToken { get; }
    }

    public interface IShareResult : IResult
    {
        string PostId { get; }
    }

    public interface IAppInviteResult : IResult { }

    public interface IGraphResult : IResult { }

    internal class ResultBase : IResult
    {
        private readonly Dictionary<string, object> m_dicResult = new Dictionary<string, object>();

        public string Error { get; internal set; }
        public bool Cancelled { get; internal set; }
        public IDictionary<string, object> ResultDictionary { get { return m_dicResult; } }
        /// <summary>
        /// This stub builds the raw text itself, either from its own dictionary or, on error, as a
        /// lone "error" entry; results of the Facebook SDK keep the text received from the platform
        /// instead.
        /// </summary>
        public string RawResult
        {
            get
            {
                if (Error != null) return JsonConvert.SerializeObject(new Dictionary<string, object> { { "error", Error } });
                return JsonConvert.SerializeObject(m_dicResult);
            }
        }

        internal void Set(string key, object value) { m_dicResult[key] = value; }

        public override string ToString() { return RawResult; }
    }

    internal sealed class LoginResult : ResultBase, ILoginResult
    {
        public AccessToken AccessToken { get; private set; }
        internal LoginResult(AccessToken token) { AccessToken = token; }
    }

    internal sealed class ShareResult : ResultBase, IShareResult
    {
        public string PostId { get; internal set; }
    }

    internal sealed class AppInviteResult : ResultBase, IAppInviteResult { }

    internal sealed class GraphResult : ResultBase, IGraphResult { }
}
