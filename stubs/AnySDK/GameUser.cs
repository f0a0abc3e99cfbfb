// Stand-in for the AnySDK sign-in plugin (game.Game, game.GameUser): the service is not there,
// so no user is ever signed in (empty user id) and the channel is unknown.
namespace game
{
	public class Game
	{
		static readonly Game instance = new Game();

		public static Game getInstance()
		{
			return instance;
		}

		public string getChannelId()
		{
			return string.Empty;
		}
	}

	public class GameUser
	{
		static readonly GameUser instance = new GameUser();

		public static GameUser getInstance()
		{
			return instance;
		}

		public string getUserID()
		{
			return string.Empty;
		}
	}
}
