/// <summary>
/// Tag name constants compared against GameObject.tag, as PlayerAnimatorEvent does with player to
/// choose Player.Instance.
/// </summary>
public class ObjectTags
{
	public const string maincamera = "MainCamera";
	public const string player = "Player";
	public const string ground = "Ground";
	public const string building = "Building";
	public const string enemy = "Enemy";
	public const string activeTrigger = "ActiveTrigger";
	public const string friendAI = "Friend";
    public const string playerPKOne = "PlayerPKOne";
    public const string playerPKTwo = "PlayerPKTwo";
    public const string trap = "Trap";
}
