using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace EvdaRen.TorriVia.Util
{
    /// <summary>
    /// Shared settings used by every model's ToJson and FromJson.
    /// </summary>
    public static class ConverterJSON
    {
        /// <summary>
        /// json序列化配置
        /// </summary>
        public static readonly JsonSerializerSettings Settings = new JsonSerializerSettings
        {
            MetadataPropertyHandling = MetadataPropertyHandling.Ignore,
            DateParseHandling = DateParseHandling.None,
            Converters =
            {
                new IsoDateTimeConverter
                {
                    // Dates without an offset are taken as UTC.
                    DateTimeStyles = System.Globalization.DateTimeStyles.AssumeUniversal
                }
            },
        };
    }
}
