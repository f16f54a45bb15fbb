using System;
using System.Net;
using System.Text;
using Newtonsoft.Json;
using EvdaRen.TorriVia.Model;
using EvdaRen.TorriVia.Util;

namespace EvdaRen.TorriVia.Client
{
    /// <summary>
    /// Calls the recognition service's HTTP interface. Every call is one POST of the request's JSON
    /// to http://ip:port/call, and returns null when nothing answers or the answer is not a reply.
    /// </summary>
    public class HttpClient
    {
        private readonly string baseUrl;

        /// <param name="ip"></param>
        /// <param name="port"></param>
        public HttpClient(string ip, string port)
        {
            this.baseUrl = $"http://{ip}:{port}/";
        }

        /// <summary>
        /// 初始化服务
        /// </summary>
        /// <returns></returns>
        public PublicReply Init() => Post("init", "{}");

        /// <summary>
        /// 反初始化服务【保存数据】
        /// </summary>
        /// <returns></returns>
        public PublicReply UnInit() => Post("uninit", "{}");

        /// <summary>
        /// 同步商品数据【传秤】
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        public PublicReply PluSync(PluSyncRequest request) => Post("pluSync", JsonConvert.SerializeObject(request, ConverterJSON.Settings));

        private PublicReply Post(string call, string body)
        {
            try
            {
                using (var client = new WebClient { Encoding = Encoding.UTF8 })
                {
                    client.Headers[HttpRequestHeader.ContentType] = "application/json";
                    return PublicReply.FromJson(client.UploadString(this.baseUrl + call, body));
                }
            }
            catch (Exception)
            {
                return null;
            }
        }
    }
}
