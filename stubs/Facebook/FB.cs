// Stand-in for the Facebook SDK for Unity (FB): the service is not there, nobody is ever logged in.
public static class FB
{
	public static bool IsLoggedIn
	{
		get { return false; }
	}

	public static void Logout()
	{
	}
}
