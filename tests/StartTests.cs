using UnityEngine.UI;
using Xunit;

[Collection("Client")]
public class StartTests : IClassFixture<PlayerHarness>
{
    readonly PlayerHarness player;

    public StartTests(PlayerHarness player)
    {
        this.player = player;
        player.Start();
    }

    [Fact]
    public void LogInOpensThePlazaWithTheUsersData()
    {
        player.Do("click StartPageMain/btn_StartMianExe");
        // The login button is enabled once AssetInfo.xml has been read.
        Assert.True(player.WaitFor(() => player.Find("LoginMSceen/btn_Login") != null && player.Find("LoginMSceen/btn_Login").GetComponent<Button>().enabled));
        player.Do("click LoginMSceen/btn_Login");
        player.Do("type LoginMSceen/obj_LoginPanel/ipt_UserName player1");
        player.Do("type LoginMSceen/obj_LoginPanel/ipt_PassWord eye2024");
        player.Do("click LoginMSceen/obj_LoginPanel/btn_Login");
        Assert.True(player.WaitFor(() => player.Show("MainPlaza/txt_Glod") == "text \"2600\""));
        Assert.Equal("text \"张明\"", player.Show("MainPlaza/txt_UserNickName"));
    }
}
