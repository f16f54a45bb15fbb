using EvdaRen.TorriVia.Client;
using EvdaRen.TorriVia.Model;
using Xunit;

namespace EvdaRen.TorriVia.Tests
{
    /// <summary>
    /// Every test that calls AiHttp.Run or Exit: they share a static mutex and kill every torrivia
    /// process, so they never run in parallel.
    /// </summary>
    [CollectionDefinition("AiProcess", DisableParallelization = true)]
    public class AiProcessCollection
    {
    }

    [Collection("AiProcess")]
    public class AiHttpTests
    {
        private const string Key = "0123456789abcdef0123456789abcdef";

        private static PluSyncRequest NoPlu() => new PluSyncRequest();

        [Fact]
        public void RunChecksItsParametersBeforeStarting()
        {
            var ai = new AiHttp();

            Assert.Equal(ReplyCodeType.ErrParams, ai.Run(" ", Key, NoPlu).Code);
            Assert.Equal(ReplyCodeType.ErrParams, ai.Run("vendor", " " + Key.Substring(1) + " ", NoPlu).Code);
            Assert.Equal(ReplyCodeType.ErrParams, ai.Run("vendor", Key, null).Code);
            Assert.Equal(ReplyCodeType.ErrUnknown, ai.Run(null, Key, NoPlu).Code);
            Assert.Equal(0, ai.GetAiProcessPort());
        }
    }

    public class HttpClientTests
    {
        [Fact]
        public void InitWhereNothingListensIsNull()
        {
            Assert.Null(new HttpClient("127.0.0.1", AiTools.GetRandomPort().ToString()).Init());
        }
    }
}
