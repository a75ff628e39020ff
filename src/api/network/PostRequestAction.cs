using System.Text;

namespace api.network
{
    /// <summary>
    /// A POST of a JSON body to a server path.
    /// </summary>
    public class PostRequestAction : RequestAction
    {
        private string m_body;

        public PostRequestAction(string path, string body) : base(path)
        {
            m_body = body;
        }

        protected override string GetQuery()
        {
            return string.Empty;
        }

        protected override byte[] GetBody()
        {
            return Encoding.UTF8.GetBytes(m_body);
        }
    }
}
