/*
 * Checks that AiLogger passes each message to the callback set through SetPrint, and how levels
 * map to single letters.
 */
using System.Threading;
using Xunit;

namespace EvdaRen.TorriVia.Tests
{
    public class AiLoggerTests
    {
        [Fact]
        public void PrintGetsLevelAndMessageWithNulAsText()
        {
            // The event waits up to 5 s for the callback instead of assuming it has already run
            // when Warn returns.
            var printed = new ManualResetEventSlim();
            AiLogger.Level level = 0;
            string msg = null;
            var logger = new AiLogger();
            logger.SetPrint((l, m) =>
            {
                level = l;
                msg = m;
                printed.Set();
            });

            logger.Warn("a\0b");

            Assert.True(printed.Wait(5000));
            Assert.Equal(AiLogger.Level.WarnLevel, level);
            // A NUL character arrives as the two-character text backslash-zero.
            Assert.Equal("a\\0b", msg);
        }

        [Fact]
        public void LevelToCharMapsOnlyTheSixLevels()
        {
            Assert.Equal("W", AiLogger.LevelToChar(AiLogger.Level.WarnLevel));
            Assert.Equal("", AiLogger.LevelToChar((AiLogger.Level)7));
        }
    }
}
