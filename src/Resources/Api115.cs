using System;
using System.Net;
using System.Text;

namespace medicine.Resources
{
    /// <summary>
    /// Client of the hospital's prescription service.
    /// </summary>
    public static class Api115
    {
        /// <summary>
        /// The body of an HTTP GET; on a failure, the failure's message.
        /// </summary>
        public static string Gethtml(string url)
        {
            try
            {
                using (var client = new WebClient { Encoding = Encoding.UTF8 })
                {
                    return client.DownloadString(url);
                }
            }
            catch (Exception ex)
            {
                return ex.Message;
            }
        }
    }
}
