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
        /// <summary>
        /// Where LogServerManager posts its events: the analytics collector on this machine
        /// (stubs/Sdk/LogCollector.cs), since the game's own server can't be had.
        /// </summary>
        public const string LOGSERVERURL = "http://127.0.0.1:3636/event/";
    }
}
