/*
 * Plain data classes with no logic, each value held as a string in a public auto-property,
 * including numbers such as gold and levels. Classes extending message also carry ucode and code.
 * Those extending backMessageMain add a typed data property.
 */
using UnityEngine;

public class message {
		public string ucode {get;set;}
		public string code {get;set;}
}

/// <summary>
/// umGetVersion, umNotice and umQuit add no fields and carry only ucode and code.
/// </summary>
public class umGetVersion:message
{

}

public class umNotice:message
{

}

/// <summary>
/// Holds seven pet health values, seven pet levels and three arms levels next to the identity
/// fields; callers parse the strings themselves.
/// </summary>
public class GameDataInfo
{
	public string uip {get;set;}
	public string ucode {get;set;}
	public string uuserid {get;set;}
	public string uenterpriseid {get;set;}
	public string uid {get;set;}
	public string ugold {get;set;}
	public string upackage {get;set;}
	public string upethealth1 {get;set;}
	public string upethealth2 {get;set;}
	public string upethealth3 {get;set;}
	public string upethealth4 {get;set;}
	public string upethealth5 {get;set;}
	public string upethealth6 {get;set;}
	public string upethealth7 {get;set;}
	public string upetlevel1 {get;set;}
	public string upetlevel2 {get;set;}
	public string upetlevel3 {get;set;}
	public string upetlevel4 {get;set;}
	public string upetlevel5 {get;set;}
	public string upetlevel6 {get;set;}
	public string upetlevel7 {get;set;}
	public string uarmslevel1 {get;set;}
	public string uarmslevel2 {get;set;}
	public string uarmslevel3 {get;set;}
}

/// <summary>
/// Here data is a bool, whereas uvLoadGameDataInfoBack's data is a whole GameDataInfo.
/// </summary>
public class uvUpGameInfoBack : backMessageMain
{
	public bool data {get;set;}
}

public class uvLoadGameDataInfoBack: backMessageMain
{
	public GameDataInfo data{get;set;}
}

/// <summary>
/// Carries the same fields as GameDataInfo from ugold through uarmslevel3, without uip, uuserid,
/// uenterpriseid and uid.
/// </summary>
public class uvUploadGameData:message
{
	public string ugold {get;set;}
	public string upackage {get;set;}
	public string upethealth1 {get;set;}
	public string upethealth2 {get;set;}
	public string upethealth3 {get;set;}
	public string upethealth4 {get;set;}
	public string upethealth5 {get;set;}
	public string upethealth6 {get;set;}
	public string upethealth7 {get;set;}
	public string upetlevel1 {get;set;}
	public string upetlevel2 {get;set;}
	public string upetlevel3 {get;set;}
	public string upetlevel4 {get;set;}
	public string upetlevel5 {get;set;}
	public string upetlevel6 {get;set;}
	public string upetlevel7 {get;set;}
	public string uarmslevel1 {get;set;}
	public string uarmslevel2 {get;set;}
	public string uarmslevel3 {get;set;}
}

public class uvLoadUserInfo:message
{
	public string uversionflag {get;set;}
}

/// <summary>
/// Carries the same uversionflag as uvLoadUserInfo, alongside the user profile fields.
/// </summary>
public class uvUploadUserInfo:message
{
	public string uaddress {get;set;}
	public string uage {get;set;}
	public string uamblyopiatype {get;set;}
	public string uattendingdoctor {get;set;}
	public string ubirth {get;set;}
	public string ucheckvisiontime {get;set;}
	public string udocumentnumber {get;set;}
	public string udocumenttype {get;set;}
	public string uemail {get;set;}
	public string uhospitaladdress {get;set;}
	public string uleftcva {get;set;}
	public string uleftneva {get;set;}
	public string ulname {get;set;}
	public string upassword {get;set;}
	public string uphone {get;set;}
	public string urightcva {get;set;}
	public string urightneva {get;set;}
	public string urname {get;set;}
	public string usex {get;set;}
	public string usighthospital {get;set;}
	public string utel {get;set;}
	public string uversionflag {get;set;}
}

public class umwLogin:message
{
	public string upassword {get;set;}
	public string uip {get;set;}
}

/// <summary>
/// uvStart and uvEnd each carry only a single utask field besides the inherited ones.
/// </summary>
public class uvStart:message
{
		public string utask {get;set;}
}

public class uvEnd:message
{
		public string utask {get;set;}
}

public class uvRealTimeImage:message
{
	public string udefaulttask {get;set;}
	public string uimage {get;set;}
	public string uresult {get;set;}
	public string utask {get;set;}
	public string utasktype {get;set;}
}

public class uvDownloadPictureRes:message
{
		public string udefaulttask {get;set;}
		public string utask {get;set;}
		public string udownloadflag{ get; set;}
}

public class uvDoubleEyeTrain:message
{
		public string uimage {get;set;}
		public string udoubleeyetask {get;set;}
		public string uwhdistance{get;set;}
		public string ucategory { get; set; }
}

public class umQuit:message
{
	   
}
