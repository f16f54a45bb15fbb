/*
 * With nothing listening on a random free port, Init's failed POST is caught and comes back as
 * null.
 */
using EvdaRen.TorriVia.Client;
using Xunit;

namespace EvdaRen.TorriVia.Tests
{
    public class HttpClientTests
    {
        [Fact]
        public void InitWhereNothingListensIsNull()
        {
            Assert.Null(new HttpClient("127.0.0.1", AiTools.GetRandomPort().ToString()).Init());
        }
    }
}
