// Stand-in for the Photon server layer's entity property names that the client compares with its own effect types.
public static class PhotonServerLayer
{
	public static class EntityResPropertyType
	{
		public const ENUM_EFFECTTYPE HP = ENUM_EFFECTTYPE.EFFECTTYPE_HPMax_A_0;
	}
}
