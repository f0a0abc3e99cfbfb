using System;
using Xunit;

// Managers the city's jobs rest on.
public class ManagerTests
{
    // the game server's "servertime" push after login sets the server clock and open-server day that time-gated panels read
    [Fact]
    public void City_ServerTimePush_SetsServersTimeManage()
    {
        using (Client client = new Client())
        {
            client.Boot();
            client.EnterCity("clock1", "黄汉升");
            Assert.True(client.Until(() => ServersTimeManage.Instance.OpenServerDay == 1, 5), client.ToString());
            Assert.InRange((ServersTimeManage.Instance.GetCurServersTime() - DateTime.UtcNow).TotalSeconds, -5, 5);
        }
    }
}
