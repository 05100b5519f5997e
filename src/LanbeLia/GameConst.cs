namespace LanbeLia
{

    /// <summary>
    /// These values size the fixed arrays in the message structs, so changing one changes the wire
    /// layout and must match the server.
    /// </summary>
    public struct GameConst
    {
        /// <summary>
        /// 游戏类型最大数
        /// </summary>
        public const int MAX_TASK_TYPE = 4;  
        
        /// <summary>
        /// 牌的种数
        /// </summary>
        public const int MAX_CARD_SHAPE = 8;

        /// <summary>
        /// 单双没有最大牌
        /// </summary>
        public const int MAX_CARD_TYPE = 15;

        //游戏人数
        public const int PLAY_COUNT = 3;

		/// <summary>
		/// Each player's card slot in the packed arrays is this wide, so a three-seat card array
		/// holds 3 * 45 = 135 bytes.
		/// </summary>
		public const int PAI_COUNT = 45;		//牌数
    }
}
