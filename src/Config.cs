namespace NetEngine
{
    /// <summary>
    /// Settings of the services the game reports to.
    /// </summary>
    public static class Config
    {
        /// <summary>
        /// TalkingData Game Analytics app id, from the TalkingData console; a placeholder here.
        /// </summary>
        public const string TGGAAPPID = "00000000000000000000000000000000";
        /// <summary>
        /// 渠道 The store the build goes to.
        /// </summary>
        public const string TGGACHANNELID = "GooglePlay";
    }
}
