using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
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

    /// <summary>
    /// Runs AiHttp against the stand-in torrivia.exe that the solution builds in stubs/torrivia/bin.
    /// </summary>
    [Collection("AiProcess")]
    public class AiProcessTests
    {
        /// <summary>
        /// Run accepts this 32-character key, and the parameter test changes one argument at a time
        /// from it.
        /// </summary>
        private const string Key = "0123456789abcdef0123456789abcdef";

        /// <summary>
        /// Relative, as a caller's workPath often is: the tests run in tests/bin/Debug/net48.
        /// </summary>
        private const string StubDir = "../../../../stubs/torrivia/bin";

        private static PluSyncRequest TwoPlu() => new PluSyncRequest
        {
            PluList = new List<PluInfo> { new PluInfo { Code = "1001", Name = "苹果" }, new PluInfo { Code = "1002" } },
        };

        /// <summary>
        /// AiHttp.Run gives up after 30 s when the first start keeps failing; this bounds it at 60 s.
        /// </summary>
        private static PublicReply Run(AiHttp ai, AiHttp.GetPluDataFunc getPluData, string workPath = StubDir)
        {
            // Run blocks, so it goes to a task that the test can abandon after 60 s.
            var run = Task.Run(() => ai.Run("vendor", Key, getPluData, workPath));
            Assert.True(run.Wait(60000), "Run did not return within 60 s");
            return run.Result;
        }

        private static bool Until(Func<bool> condition)
        {
            // Polls every 100 ms, up to 600 times, and returns as soon as the condition holds.
            for (var waited = 0; waited < 60000; waited += 100)
            {
                if (condition())
                {
                    return true;
                }

                Thread.Sleep(100);
            }

            return false;
        }

        [Fact]
        public void RunChecksItsParametersBeforeStarting()
        {
            var ai = new AiHttp();

            // A blank vendor, a key with surrounding spaces and a null PLU callback are each
            // refused as ErrParams.
            Assert.Equal(ReplyCodeType.ErrParams, ai.Run(" ", Key, TwoPlu).Code);
            Assert.Equal(ReplyCodeType.ErrParams, ai.Run("vendor", " " + Key.Substring(1) + " ", TwoPlu).Code);
            Assert.Equal(ReplyCodeType.ErrParams, ai.Run("vendor", Key, null).Code);
            // A null vendor gives ErrUnknown rather than ErrParams, and since no process was
            // started the port stays 0.
            Assert.Equal(ReplyCodeType.ErrUnknown, ai.Run(null, Key, TwoPlu).Code);
            Assert.Equal(0, ai.GetAiProcessPort());
        }

        [Fact]
        public void RunStartsTheProcessAndExitStopsIt()
        {
            var ai = new AiHttp();
            PublicReply exit;
            try
            {
                Assert.Equal(ReplyCodeType.Success, Run(ai, TwoPlu).Code);
                Assert.True(AiTools.PingHost("127.0.0.1", ai.GetAiProcessPort()));
                Assert.Equal(ReplyCodeType.Success, ai.AiClient.Init().Code);
                var sync = ai.AiClient.PluSync(TwoPlu());
                Assert.Equal(ReplyCodeType.Success, sync.Code);
                Assert.Equal("received 2 PLUs", sync.Msg);
            }
            finally
            {
                exit = ai.Exit();
            }

            Assert.Equal(ReplyCodeType.Success, exit.Code);
            Assert.Equal(0, ai.GetAiProcessPort());
            Assert.Empty(Process.GetProcessesByName("torrivia"));
        }

        [Fact]
        public void RunFailsWhenTheProcessNeverComesUp()
        {
            var ai = new AiHttp();
            try
            {
                // No process can start from a folder that does not exist, so Run gives up and
                // returns its start-failure message.
                Assert.Equal("AI识别进程启动失败", Run(ai, TwoPlu, "no-such-folder").Msg);
            }
            finally
            {
                ai.Exit();
            }
        }

        [Fact]
        public void ExitKillsTheProcessThatDoesNotAnswer()
        {
            var ai = new AiHttp();
            PublicReply exit;
            try
            {
                Assert.Equal(ReplyCodeType.Success, Run(ai, TwoPlu).Code);
                // The client now points at a free port where nothing answers; the asserts below
                // show that Exit then reports ErrUnknown but still leaves no torrivia process.
                ai.AiClient = new Client.HttpClient("127.0.0.1", $"{AiTools.GetRandomPort()}");
            }
            finally
            {
                exit = ai.Exit();
            }

            Assert.Equal(ReplyCodeType.ErrUnknown, exit.Code);
            Assert.Empty(Process.GetProcessesByName("torrivia"));
        }

        [Fact]
        public void KilledProcessIsRestartedAndSetUpAgain()
        {
            var lines = new ConcurrentQueue<string>();
            var pluDataCalls = 0;
            var ai = new AiHttp((level, msg) => lines.Enqueue(msg));
            try
            {
                Assert.Equal(ReplyCodeType.Success, Run(ai, () =>
                {
                    Interlocked.Increment(ref pluDataCalls);
                    return TwoPlu();
                }).Code);
                var firstPort = ai.GetAiProcessPort();

                // Killing every torrivia process stands in for a crash; AiHttp must start a new
                // process and redo init and PLU sync on its own.
                foreach (var process in Process.GetProcessesByName("torrivia"))
                {
                    process.Kill();
                }

                // Waits for the re-sync log line; on timeout, the collected log becomes the
                // failure message.
                Assert.True(Until(() => lines.Contains("AI进程崩溃，重新传秤成功")), string.Join("\n", lines));
                Assert.Contains("AI进程崩溃，重新初始化服务成功", lines);
                // In all, the PLU callback was called once, and the restarted process listens on a
                // different port.
                Assert.Equal(1, pluDataCalls);
                Assert.NotEqual(firstPort, ai.GetAiProcessPort());
                Assert.Equal(ReplyCodeType.Success, ai.AiClient.Init().Code);
            }
            finally
            {
                ai.Exit();
            }
        }

        [Fact]
        public void SecondRunWhileRunningIsRefused()
        {
            var ai = new AiHttp();
            try
            {
                Assert.Equal(ReplyCodeType.Success, Run(ai, TwoPlu).Code);
                // While the first process is still running, a second Run is refused with
                // ErrUnknown.
                Assert.Equal(ReplyCodeType.ErrUnknown, Run(ai, TwoPlu).Code);
            }
            finally
            {
                ai.Exit();
            }
        }
    }
}
