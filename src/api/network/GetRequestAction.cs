using System.Text;
using UnityEngine;

namespace api.network
{
    /// <summary>
    /// A GET to a server path; array parameters go into the query as repeated names
    /// ("?userIds=a&amp;userIds=b").
    /// </summary>
    public class GetRequestAction : RequestAction
    {
        private StringBuilder m_query = new StringBuilder();

        public GetRequestAction(string path) : base(path)
        {
        }

        public void AddArrayParam(string name, string[] values)
        {
            foreach (string value in values)
            {
                m_query.Append(m_query.Length == 0 ? "?" : "&");
                m_query.Append(WWW.EscapeURL(name)).Append("=").Append(WWW.EscapeURL(value));
            }
        }

        protected override string GetQuery()
        {
            return m_query.ToString();
        }

        protected override byte[] GetBody()
        {
            return null;
        }
    }
}
