// Server stand-in logic for the panels' requests (see Program.cs): equipment, bag items, smelting, recasting, sweeps.
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

public static partial class GameServer
{
    // the stand-in runs no loop sign-in event
    static void OnRequestLoopSignAwardMsg(Session s, Account account, JObject data, JObject reply)
    {
        reply["result"] = "notinfo";
    }
}
