namespace President.Models.Apis
{
	/// <summary>
	/// アクション実行の基底クラス
	/// </summary>
	public abstract class ExecuteActionBase : Networking.Api<None>
	{
		#region member
		/// <summary>
		/// 実行するアクション
		/// </summary>
		[Networking.PostParam( "data" )]
		protected ActionListModel m_list;
		#endregion	// member

		#region constructor
		/// <summary>
		/// アクションを実行する
		/// </summary>
		public ExecuteActionBase(ActionListModel actionList)
		{
			// Shared by every execute endpoint. The action list is posted as data; subclasses
			// differ only in path.
			this.m_list = actionList;
		}
		#endregion	// constructor
	}

	/// <summary>
	/// アクションを実行する
	/// </summary>
	[Networking.EntryPoint( "/single-plays/execute" )]
	public class ExecuteAction : ExecuteActionBase
	{
		/// <summary>
		/// アクションを実行する
		/// </summary>
		public ExecuteAction(ActionListModel actionList) : base( actionList ){}
	}

	/// <summary>
	/// アクションを実行する
	/// </summary>
	[Networking.EntryPoint( "/attack-plays/execute" )]
	public class ExecuteAttackerAction : ExecuteActionBase
	{
		/// <summary>
		/// アクションを実行する
		/// </summary>
		public ExecuteAttackerAction(ActionListModel actionList) : base( actionList ){}
	}
	
	/// <summary>
	/// アクションを実行する
	/// </summary>
	[Networking.EntryPoint( "/multi-plays/execute" )]
	public class ExecuteMultiAction : ExecuteActionBase
	{
		#region member
		/// <summary>
		/// お部屋のID
		/// </summary>
		[Networking.PostParam( "multiAreaId" )]
		protected int m_multiAreaId;
		#endregion	// member

		/// <summary>
		/// アクションを実行する
		/// </summary>
		public ExecuteMultiAction( int multiAreaId, ActionListModel actionList ) : base( actionList ){
			// Only the multi-play variant also posts multiAreaId, naming the room where the
			// actions run.
			this.m_multiAreaId = multiAreaId;
		}
	}

	/// <summary>
	/// アクションを実行する
	/// </summary>
	[Networking.EntryPoint( "/social-plays/execute" )]
	public class ExecuteSocialAction : ExecuteActionBase
	{
		/// <summary>
		/// アクションを実行する
		/// </summary>
		public ExecuteSocialAction(ActionListModel actionList) : base( actionList ){}
	}
}
