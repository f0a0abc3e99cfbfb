using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using JsonFx.Json;
using Messages;
using UnityEngine;
using Xunit;

// The wire: NetLink frames a message as JSON naming its class and dispatches a received frame to the handler of
// that class; the save travels inside the enter/create replies as JSON text (ConnectTool, Login_CreatePlayer).
public class JsonTests : IDisposable
{
    [Fact]
    public void EnterGameReply_WithSave_RoundTripsThroughTheLinkJson()
    {
        Engine.Reset();
        PlayerSaveInfo save = new PlayerSaveInfo { mongodbID = "r1", name = "沈兴霸", sex = 1, level = 12, gold = 300, weapontype = ENUM_WEAPONTYPE.GONGJIAN };
        save.battleinfo.battle_point = 12345678901;
        save.items.Add(new ItemSaveInfo { id = 30003, mongodbID = "i1", curNum = 5, panelPos = -1 });
        save.guideinfo.Add(3);
        SelectRoleEnterGameMsgReply sent = new SelectRoleEnterGameMsgReply { result = "ok", info = JsonWriter.Serialize(save), bandata = 7 };

        // not connected: the link keeps the frame in its queue
        MessageDispatcher link = MessageDispatcher.instance;
        link.SendMessage(sent);
        string frame = ((List<string>)typeof(NetLink).GetField("msgQueue", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(link)).Single();
        Assert.Contains("\"SelectRoleEnterGameMsgReply\"", frame);
        SelectRoleEnterGameMsgReply received = null;
        link.RegisterHandler<SelectRoleEnterGameMsgReply>(r => received = r);
        typeof(NetLink).GetMethod("Dispatch", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(link, new object[] { frame });

        Assert.Equal("ok", received.result);
        Assert.Equal(7, received.bandata);
        PlayerSaveInfo back = JsonReader.Deserialize<PlayerSaveInfo>(received.info);
        Assert.Equal(received.info, JsonWriter.Serialize(back));
        Assert.Equal("沈兴霸", back.name);
        Assert.Equal(ENUM_WEAPONTYPE.GONGJIAN, back.weapontype);
        Assert.Equal(12345678901, back.battleinfo.battle_point);
        Assert.Equal(30003, back.items.Single().id);
        Assert.Equal(new List<int> { 3 }, back.guideinfo);
    }

    public void Dispose()
    {
        Engine.Reset();
    }
}
