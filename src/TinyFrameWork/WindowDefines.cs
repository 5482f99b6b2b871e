namespace TinyFrameWork
{
	/// <summary>
	/// Every window the scripts open. A window's view is the Resources prefab named after its class:
	/// the name after "WindowID_", with "UI" put in front where it lacks it.
	/// </summary>
	public enum WindowID
	{
		WindowID_Invalid,
		WindowID_Login,
		WindowID_Rank,
		WindowID_MessageBox,
		WindowID_UIGameCenter,
		WindowID_UITeamSolo,
		WindowID_UILeague,
		WindowID_UIShop,
		WindowID_UIMe,
		WindowID_UIOffer,
		WindowID_UIReseachHero,
		WindowID_UISelectResearch,
		WindowID_UIResearchImprove,
		WindowID_UISelectHero,
		WindowID_UIMiniGame,
		WindowID_UIWatch,
	}

	/// <summary>PopUp windows sit over the others and are not returned from.</summary>
	public enum UIWindowType
	{
		Normal,
		PopUp,
	}

	/// <summary>HideOther hides every other shown window when this one shows.</summary>
	public enum UIWindowShowMode
	{
		DoNothing,
		HideOther,
		InDie,
	}

	public enum UIWindowColliderMode
	{
		None,
		Normal,
		WithBg,
	}
}
