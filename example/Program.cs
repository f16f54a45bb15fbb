using System;
using System.Linq;
using EvdaRen.TorriVia.Model;

namespace EvdaRen.TorriVia.Example
{
    /// <summary>
    /// A caller's part: starts the recognition process, initialises it, sends it the PLUs, exits.
    /// Arguments: VENDOR_CODE VENDOR_KEY TORRIVIA_FOLDER PLU_CODE...
    /// </summary>
    internal static class Program
    {
        private static void Main(string[] args)
        {
            var ai = new AiHttp((level, msg) => Console.WriteLine($"[{AiLogger.LevelToChar(level)}] {msg}"));
            PluSyncRequest GetPluData() => new PluSyncRequest
            {
                PluList = args.Skip(3).Select(code => new PluInfo { Code = code }).ToList(),
            };

            var run = ai.Run(args[0], args[1], GetPluData, args[2]);
            Console.WriteLine($"Run: {run}");
            if (run.Code != ReplyCodeType.Success)
            {
                return;
            }

            Console.WriteLine($"Init: {ai.AiClient.Init()}");
            Console.WriteLine($"PluSync: {ai.AiClient.PluSync(GetPluData())}");
            Console.WriteLine($"Exit: {ai.Exit()}");
        }
    }
}
