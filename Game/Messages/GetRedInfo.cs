/*
 * An empty request, so the message type alone identifies the call and it carries no data.
 */
namespace Messages
{
	public class GetRedInfo
	{
	}
}
