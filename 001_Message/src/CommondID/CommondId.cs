/*
 * Defines the byte command codes. A main command names the route between client, game server and
 * center server, and a sub command names the action on that route.
 */
namespace Message.CommondID
{
    /// <summary>
    /// Sub command values restart at 1 in every group, so a sub ID names an action only together
    /// with its main ID. The message classes' contract numbers match main×256+sub; for example,
    /// SingleEyeStartGame is 257 = 1×256+1.
    /// </summary>
    public class CommondId
    {
        #region 自定义主命令
        /// <summary>
        ///     客户端发送到游戏服务器
        /// </summary>
        public const byte MDM_CLIENTTOGAMESERVER = 1;
        /// <summary>
        /// 游戏服务器发送到客户端
        /// </summary>
        public const byte MDM_GAMESERVERTOCLIENT = 2;
        /// <summary>
        /// 中心服务器发送到游戏服务器
        /// </summary>
        public const byte MDM_CENTERSERVERTOGAMESERVER = 3;
        /// <summary>
        /// 游戏服务器发送到中心服务器
        /// </summary>
        public const byte MDM_GAMESERVERTOCENTERSERVER = 4;
        /// <summary>
        /// 游戏服务器之间
        /// </summary>
        public const byte MDM_GAMEINSIDE = 5;
        /// <summary>
        /// 中心服务器之间
        /// </summary>
        public const byte MDM_CENTERINSIDE = 6;
        #endregion

        #region 自定义子命令
        /// <summary>
        /// The CTC group pairs with MDM_CENTERINSIDE. GameServerExit, ClearOnLineUser and
        /// ClearAllOnLineUser carry contracts 1537, 1538 and 1539, which are 6×256 plus 1, 2 and 3.
        /// </summary>
        public const byte SUB_CTC_GameServerClose = 1;//用户请求退出(服务器通知其他服务器自己死了)
        public const byte SUB_CTC_ClearOnlineUser = 2;//清空纪录的用户
        public const byte SUB_CTC_ClearAllOnlineUser = 3;//清除中心服务器缓存的在线用户
        /*执行子命令*/
        public const byte SUB_GTG_LoadGameConfig = 1;//加载配置信息
        /// <summary>
        /// The GTG group pairs with MDM_GAMEINSIDE; UserExit carries contract 1282 = 5×256+2.
        /// </summary>
        public const byte SUB_GTG_UserExit = 2;//用户退出游戏


        /*执行返回子命令*/
        public const byte SUB_GTC_SINGLEEYESTARTGAMEBACK = 1;//启动游戏但是游戏服务器的返回
        /// <summary>
        /// GTC codes go with MDM_GAMESERVERTOCLIENT, and the matching reply classes use 513 to 520;
        /// for example, DownLoadSingleEyeResBack is 514 = 2×256+2.
        /// </summary>
        public const byte SUB_GTC_DOWNLOADSINGLEEYERESBACK = 2;//单眼游戏资源返回
        public const byte SUB_GTC_DOWNLOADRESERROR = 3;//请求资源报错
        public const byte SUB_GTC_GAMEOVER = 4;//游戏结束
        public const byte SUB_GTC_AssetBundleInfoBack = 5;//资源下载返回
        public const byte SUB_GTC_ClientRequestExitBack = 6;//客户端退出返回
        public const byte SUB_GTC_ClientRequestReconnectBack = 7;//客户端重新连接返回(因为被顶了服务器顶了连接)
        public const byte SUB_GTC_DownLoadDoubleEyeResBack = 8;//下载双眼资源

        /// <summary>
        /// CTG codes go with MDM_CLIENTTOGAMESERVER, whose message classes use contracts 257 to
        /// 264.
        /// </summary>
        public const byte SUB_CTG_SingleEyeStartGame = 1;//单眼游戏开始
        public const byte SUB_CTG_SingleEyeTaskResult = 2;//单眼任务完成返回
        public const byte SUB_CTG_GetSingleEyeAssetbundleInfo = 3;//请求资源包
        public const byte SUB_CTG_ClientRequestExit = 4;//客户端请求退出
        public const byte SUB_CTG_ClientRequestReconnect = 5;//客户端请求重新连接
        public const byte SUB_CTG_DoubleEyeStartGame = 6;//双眼游戏开始
        public const byte SUB_CTG_DoubleEyeResult = 7;//双眼结果
        public const byte SUB_CTG_GetDoubleEyeAssetbundleInfo = 8;//获得客户端场景的资源




        /// <summary>
        /// CSTS pairs with MDM_CENTERSERVERTOGAMESERVER (contracts 769 to 772), and GTCS pairs with
        /// MDM_GAMESERVERTOCENTERSERVER (contracts 1025 to 1029).
        /// </summary>
        public const byte SUB_CSTS_RegistBack = 1;//用户注册返回
        public const byte SUB_CSTS_UserLoginNoticeBack = 2;//用户登陆通知返回
        public const byte SUB_CSTS_UserRequestReconnectBack = 3;//用户请求重新连接返回


        public const byte SUB_CSTS_UsePersistence = 4;//用户已经登陆了,你需要踢掉自己

        public const byte SUB_GTCS_Regist = 1; //服务器ID注册          
        public const byte SUB_GTCS_UserLoginNotice = 2; //用户登陆通知(用户手动重新登陆)                
        public const byte SUB_GTCS_UserExitNotice = 3; //用户退出通知                
        public const byte SUB_GTCS_UserRequestReconnect = 4; //用户请求重新连接
        public const byte SUB_GTCS_UserLoginSuccess = 5; //用户登陆成功


        #endregion
    }
}
