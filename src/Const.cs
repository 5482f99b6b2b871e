/// <summary>
/// Balance values. Gold prices and rewards are in gold, the dearer tournaments and packs in
/// diamonds; stamina runs 0 to 100.
/// </summary>
public static class Const
{
	//stamina
	public const int PlayGamePHY = 20;          // a ranked match or a live stream
	public const int WathZhiBoPHY = 10;         // watching a stream
	public const int WathZhiBOTime = 10;        // seconds a watched stream lasts

	//live streams
	public const int ZhiboCnt = 5;              // streamers listed a day
	public const int ZhiboScoreLimit = 3500;    // ladder score needed to stream

	//shop
	public const int BuyResearch = 1000;        // gold
	public const int BuyResearchNum = 20;       // research points
	public const int BuyFans = 1000;            // gold
	public const int BuyFansNum = 100;          // fans
	public const int RemoveAdCost = 100;        // diamonds
	public const int BuyRoom0 = 5000;           // gold, first better room
	public const int BuyRoom1 = 20000;          // gold, second better room
	public const int BuyRoom2 = 500;            // diamonds, the club

	//warrior cup (gold)
	public const int YongshiCost = 1000;
	public const int YongshiWinFans = 100;
	public const int YongshiWinGold = 5000;
	public const int YongshiWinTianTi = 50;

	//solo league (gold)
	public const int SoloCost = 500;
	public const int SoloWinFans = 50;
	public const int SoloWinGold = 2000;
	public const int SoloWinTianTi = 30;

	//championship (diamonds); the ladder score it pays is jinbiaoDimond
	public const int jinbiaoCost = 50;
	public const int jinbiaoFans = 500;
	public const int jinbiaoMoney = 20000;
	public const int jinbiaoDimond = 100;

	//TI (diamonds), open to championship winners; the ladder score it pays is TiDimond
	public const int TiCost = 200;
	public const int TiFans = 2000;
	public const int TiMoney = 100000;
	public const int TiDimond = 300;
}
