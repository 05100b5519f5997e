using Tools;
///游戏配置信息
namespace WaterMargin
{
	public class GameConfig : HNSingleton<GameConfig>
	{
		//状态按钮已切换
		public bool changeState;
		//自动模式
		public bool IsAuto;
		//超端用户
		public bool isSuper;
		//游戏状态
		public int GameState;
		//押注线数
		public int BetLineNum;
		//当前分数
		public long iMoney;
		//赢得分数
		public long iWinMoney;
	}
}
