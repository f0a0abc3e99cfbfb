/*
 * Stage messages cover entering a scene, reporting its end and quick-passing it several times.
 * They also cover claiming scene and chapter awards, adding scene attempts and paging scene
 * rankings. Each request is a plain class, and each reply is a protobuf contract whose member 1 is
 * a result string. The enter reply's token has a matching int field on the end request. The
 * quick-pass reply nests a list of PassResult entries beside its energy, pass count and money
 * totals.
 */
using System.Collections.Generic;
using ProtoBuf;


namespace Messages
{
	public class SceneEnterMsg{
		public int sceneID;
		public int sceneType;
	}

	[ProtoContract]
	public class SceneEnterMsgReply
	{
		[ProtoMember(1)]
		public string result;
		[ProtoMember(2)]
		public int sceneID;
		[ProtoMember(3)]
		public int token;
		[ProtoMember(4)]
		public string items;
	}

	public class SceneEndMsg{
		public int sceneID;
		public int victory;
		public int sceneType;
		public int starIndex;
		public int token;
		public int time;
		public string step;
	}

	[ProtoContract]
	public class SceneEndMsgReply{
		[ProtoMember(1)]
		public string result;
		[ProtoMember(2)]
		public int sceneID;
		[ProtoMember(3)]
		public int energy;
		[ProtoMember(4)]
		public int mainProgerss;
		[ProtoMember(5)]
		public int starIndex;
		[ProtoMember(6)]
		public int passNum;
		[ProtoMember(7)]
		public int money;
		[ProtoMember(8)]
		public int addExp;
		[ProtoMember(9)]
		public string items;
	}
	
	public class QuickPassScene{
		public int sceneID;
		public int count;
	}
	
	[ProtoContract]
	public class QuickPassSceneReply{
		/// <summary>
		/// Per-pass outcome holding saved items, temporary drops, and the money and experience
		/// added. The drops reuse TempItems.TempItem.
		/// </summary>
		[ProtoContract]
		public class PassResult{
			[ProtoMember(1)]
			public List<ItemSaveInfo> items;
			[ProtoMember(2)]
			public List<TempItems.TempItem> drops;
			[ProtoMember(3)]
			public int money;
			[ProtoMember(4)]
			public int addExp;
		}
		[ProtoMember(1)]
		public string result;
		[ProtoMember(2)]
		public int newEnergy;
		[ProtoMember(3)]
		public int passNum;
		[ProtoMember(4)]
		public int money;
		[ProtoMember(5)]
		public List<PassResult> passResult;
		/// <summary>
		/// Starts at -1, and protobuf-net runs the initializer before reading. A reply without
		/// member 6 therefore reads -1 rather than 0.
		/// </summary>
		[ProtoMember(6)]
		public int battlePpint = -1;
	}
	
	public class GetSceneAwardMsg{
		public int sceneid;
	}
	
	[ProtoContract]
	public class GetSceneAwardMsgReply{
		[ProtoMember(1)]
		public string result;
		[ProtoMember(2)]
		public string getitems;
	}
	
	public class GetChapterAwardMsg{
		public int chapterid;
		public int star;
	}
	
	[ProtoContract]
	public class GetChapterAwardMsgReply{
		[ProtoMember(1)]
		public string result;
		[ProtoMember(2)]
		public string getitems;
	}

	public class AddSceneCountMsg{
		public int sceneid;
	}

	[ProtoContract]
	public class AddSceneCountMsgReply{
		[ProtoMember(1)]
		public string result;
		/// <summary>
		/// Scene state returned as a PostInfo, with the new gold figure in member 3.
		/// </summary>
		[ProtoMember(2)]
		public PostInfo sceneinfo;
		
		[ProtoMember(3)]
		public int newgold;
	}

	public class GetSceneRankInfoMsg{
		public int type;
		public int pagenum;
	}

	[ProtoContract]
	public class GetSceneRankInfoMsgReply{
		[ProtoMember(1)]
		public string result;
		[ProtoMember(2)]
		public int type;
		[ProtoMember(3)]
		public int firstindex;
		[ProtoMember(4)]
		public int myRank;
		/// <summary>
		/// Starts as an empty list, so a reply with no rows leaves it empty rather than null.
		/// protobuf-net appends received rows to this list.
		/// </summary>
		[ProtoMember(5)]
		public List<SceneRankingInfo> sceneInfo = new List<SceneRankingInfo> ();
	}
}
