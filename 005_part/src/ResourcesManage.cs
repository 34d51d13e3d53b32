using UnityEngine;

/// <summary>
/// Scene-held sprite tables. Instance() is null until Start has run, so callers in other Awake
/// methods get null.
/// </summary>
public class ResourcesManage : MonoBehaviour {
	//ctrol中宠物图片
	public Sprite[] sp_AllPetsSprite;
	//显示宠物的名字
	public Sprite[] sp_allPetsName;
	//宠物名字  变翅膀的
	public Sprite[] sp_allPetsName2;
	//武器
	//锤子
	public Sprite[] sp_AllHammer;
	//枪
	public Sprite[] sp_AllGun;
	//弓箭
	public Sprite[] sp_AllBow;
	//蛋
	public Sprite[] sp_AllEgg;
	public Sprite[] sp_AllPetName;

	public Texture2D[] sp_AllDemonstration;
	static ResourcesManage resourcesManage;
	public static ResourcesManage Instance(){
		return resourcesManage;
	}
	// Use this for initialization
	void Start () {
		resourcesManage = this;
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
