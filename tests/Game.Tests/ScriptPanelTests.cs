using System.Collections.Generic;
using UnityEngine;
using Xunit;

// The two panels whose logic ran in the script layer: opened by play from the city, they hand their showing to
// LSIOSObject (the stand-in keeps it).
public class ScriptPanelTests
{
    [Fact]
    public void City_OpensExchangeAndVipWelfare_ThroughTheScriptLayer()
    {
        using (Client client = new Client())
        {
            client.Boot();
            client.EnterCity("script1", "马孟起");
            LSIOSObject.Inst.shown.Clear();
            // the welfare page's cell in the activities panel (its button calls GoMyPanel)
            client.Do("click MainWindow.ShowBoonActivePanel");
            Assert.True(client.Until(() => BoonActivePanel.Instance != null && BoonActivePanel.Instance.IsShow(), 5), client.ToString());
            BoonActiveCellPrefab vip = System.Array.Find(Object.FindObjectsOfType<BoonActiveCellPrefab>(), c => c.BnType == BOONACTIVETYPE.VipWelfarePanel);
            Assert.NotNull(vip);
            vip.GoMyPanel();
            Assert.True(client.Until(() => LSIOSObject.Inst.shown.GetValueOrDefault("LSVipWelfarePanel/VWP"), 5), client.ToString());
            client.Do("click TopPanel.Return");

            client.Do("click MainWindow.ShowBountyTaskPanel");
            Assert.True(client.Until(() => BountyTaskPanel.Instance != null && BountyTaskPanel.Instance.IsShow(), 5), client.ToString());
            client.Do("click BountyTaskPanel.Exchange");
            Assert.True(client.Until(() => LSIOSObject.Inst.shown.GetValueOrDefault("LSAnyExchangePanel/AEP"), 5), client.ToString());

            Assert.True(Engine.Exceptions.Count == 0, string.Join("\n", Engine.Exceptions));
        }
    }
}
