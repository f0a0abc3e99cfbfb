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
            client.RegisterAndEnter("hero1", "secret1");
            Assert.True(client.Until(() => Login_CreatePlayer.Instance != null && Login_CreatePlayer.Instance.IsShow()), client.ToString());
            client.Do("type Login_CreatePlayer/nameInput 关云长");
            client.Do("click Login_CreatePlayer.OnClickCreate");
            Assert.True(client.Until(() => Player.Instance.PLAYERSAVEINFO.name == "关云长" && Application.loadedLevelName == "GuanQia_Guide"), client.ToString());

            client.Boot();
            Assert.True(client.Until(client.AtLogin), client.ToString());
            client.Do("click LoginPanel.ClickSelectServer");
            client.Do("click serverGrid/1");
            client.Do("click LoginPanel.ClickLogin");
            Assert.True(client.Until(() => Application.loadedLevelName == "Capital" && MainMenuPanel.Instance != null && MainMenuPanel.Instance.IsShow()), client.ToString());
            Assert.Contains("[UI Root/PanelManage/MainWindow] MainMenuPanel:", client.Do("list"));
            Assert.True(client.Until(() => client.Do("list").Contains("label UI Root/PanelManage/TopPanel/nameLabel = 关云长"), 5), client.ToString());
            Assert.True(Engine.Exceptions.Count == 0, string.Join("\n", Engine.Exceptions));
        }
    }
}
