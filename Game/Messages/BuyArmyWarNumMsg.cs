/*
 * An empty request, so the message type alone asks for the war-count purchase.
 */
namespace Messages
{
	public class BuyArmyWarNumMsg
	{
	}
}
