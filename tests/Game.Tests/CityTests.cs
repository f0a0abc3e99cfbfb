using UnityEngine;
using Xunit;

// From the start to the city: register, log in, create a character (a new character goes to the guide stage); the
// next start's login enters the city with the role the server keeps.
public class CityTests
{
    [Fact]
    public void Register_Login_CreateCharacter_EnterCity()
    {
        using (Client client = new Client())
        {
            client.Boot();
            client.EnterCity("hero1", "关云长");
            Assert.Contains("[UI Root/PanelManage/MainWindow] MainMenuPanel:", client.Do("list"));
            Assert.True(client.Until(() => client.Do("list").Contains("label UI Root/PanelManage/TopPanel/nameLabel = 关云长"), 5), client.ToString());
            Assert.True(Engine.Exceptions.Count == 0, string.Join("\n", Engine.Exceptions));
        }
    }
}
