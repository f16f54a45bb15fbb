/*
 * Checks the JSON mapping of the model types: nested replies and lists, base64 bytes, and which
 * members a request writes out.
 */
using System.Collections.Generic;
using EvdaRen.TorriVia.Model;
using Xunit;

namespace EvdaRen.TorriVia.Tests
{
    public class ModelTests
    {
        [Fact]
        public void ReplyIsReadWithNestedObjectsAndList()
        {
            var reply = AiMatchingReply.FromJson(
                "{\"status\":{\"code\":1,\"msg\":\"bad\"},\"aiMatchingRequest\":{\"weight\":250,\"stable\":1}," +
                "\"matchIndex\":2,\"pluList\":[{\"code\":\"1001\",\"name\":\"苹果\"},{\"code\":\"1002\"}]}");

            // Numbers in the JSON map onto enums: code 1 reads as ErrParams and stable 1 as
            // WeightStatusType.Stable.
            Assert.Equal(ReplyCodeType.ErrParams, reply.Status.Code);
            Assert.Equal("bad", reply.Status.Msg);
            Assert.Equal(250, reply.AiMatchingRequest.Weight);
            Assert.Equal(WeightStatusType.Stable, reply.AiMatchingRequest.Stable);
            Assert.Equal(2, reply.MatchIndex);
            // The second PLU has no name in the JSON, so only the codes are compared across both.
            Assert.Equal(new[] { "1001", "1002" }, reply.PluList.ConvertAll(p => p.Code));
            Assert.Equal("苹果", reply.PluList[0].Name);
        }

        [Fact]
        public void CameraFrameIsReadAsBytes()
        {
            // The imgData string is base64 and is read into the byte array the assertion lists.
            Assert.Equal(new byte[] { 1, 2, 255, 0 }, GetCameraStreamReply.FromJson("{\"imgData\":\"AQL/AA==\"}").ImgData);
        }

        [Fact]
        public void RequestDropsNullMembersAndKeepsValueTypes()
        {
            var request = new CorrectStudyDataRequest { PluList = new List<PluInfo> { new PluInfo { Code = "1001" } } };

            // The null name is left out, while identifyID, a value type left at 0, is still
            // written.
            Assert.Equal("{\"identifyID\":0,\"pluList\":[{\"code\":\"1001\"}]}", request.ToJson());
            Assert.Equal("{\"code\":0}", new PublicReply().ToString());
        }
    }
}
