/// <summary>
/// 金币、钻石、碎片提示
/// </summary>
public enum GlodDiamondsTip
{
    Glod,
    Diamonds,
    FragmentDiamonds,
}

/// <summary>
/// 个人信息面板的页
/// </summary>
public enum PaperType
{
    UserInfo,
    Monocular,
    BothEyes,
    Pet,
    Data,
}

/// <summary>
/// 颜色匹配的关卡
/// </summary>
public enum MatchCheckpoint
{
    No1,
    No2,
    No3,
    No4,
}

/// <summary>
/// 帮助面板的选项卡，数值即公告的类型
/// </summary>
public enum Help
{
    Notice,
    Help,
    Action,
    CustomerService,
    SystemNotice,
}

/// <summary>
/// 游戏里物体的移动方向
/// </summary>
public enum MoveDirection
{
    Default,
    LeftDirection,
    RightDirection,
}

/// <summary>
/// 摇杆的移动方向
/// </summary>
public enum moveType
{
    Default,
    leftMove,
    rightMove,
    upMove,
    downMove,
}
