/*
 * Parses XML reply strings into simple values or image records, and builds query strings from
 * dictionaries. readXmlNode returns the text of the first "return" element. The GetImage overloads
 * copy status and message into a uvImageResMainLocal, and read the image list only when the status
 * is "0". Base64 image data becomes Texture2D objects. Parse errors are logged and not rethrown,
 * so callers get null or a partly filled object. The three parameter builders differ only in
 * encoding, case and whether the URL and "?" are included.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using UnityEngine;

public class ReadXmlNode : UnityEngine.MonoBehaviour {

	/// <summary>
	/// Returns null for malformed XML or when no "return" element exists anywhere in the document.
	/// </summary>
	public static String readXmlNode(String file)
	{
		XmlDocument doc = new XmlDocument();
		// With a null resolver, DTDs and external entities referenced by the reply are not fetched
		// while loading.
		doc.XmlResolver = null;

		try {
			doc.LoadXml(file);
			XmlNode returncode = doc.GetElementsByTagName("return").Item(0);
			if (returncode != null)
			{
				String returnnote = returncode.InnerText;
                return returnnote;
            }

		} catch(Exception e) {
			Debug.Log("读取xml返回值出错" + e.Message);
			return null;
        }
		return null;
    }

	/// <summary>
	/// Builds a new result object. ustatus and umessage use InnerXml, so any nested markup is kept
	/// as text. If no ustatus element exists, the field's default value is the one compared with
	/// "0".
	/// </summary>
	public static uvImageResMainLocal GetImage(String file)
	{
		XmlDocument doc = new XmlDocument();
		doc.XmlResolver = null;
		uvImageResMainLocal main = new uvImageResMainLocal();
		try {
			doc.LoadXml(file);
			XmlNodeList ustatusList = doc.GetElementsByTagName ("ustatus");
			XmlNode ustatus = null;
			if(ustatusList.Count>0)
			{
				ustatus=ustatusList[0];
			}

			if (ustatus != null)
			{
				main.ustatus=ustatus.InnerXml;
			}

			XmlNodeList umessageList = doc.GetElementsByTagName ("umessage");
			XmlNode umessage = null;
			if(umessageList.Count>0)
			{
				umessage=umessageList[0];
			}
			
			if (umessage != null)
			{
				main.umessage=umessage.InnerXml;
			}
			
			// Any status other than exactly "0" returns only the status and message, with an empty
			// image list.
			if(main.ustatus != "0")
			{
				return main;
			}

			XmlNodeList listUVImageResList=doc.GetElementsByTagName("listUVImageRes");
			// Every listUVImageRes element at any depth becomes one entry. Missing child elements
			// leave that entry's field at its default.
			foreach(XmlNode node in listUVImageResList)
			{
				uvImageResLocal uvImageResLocalClass=new uvImageResLocal();

				XmlNode uimage=node.SelectSingleNode("uimage");
				if(uimage != null)
				{
					uvImageResLocalClass.uimage=uimage.InnerText;
				}

				XmlNode uimageRes=node.SelectSingleNode("uimageRes");
				if(uimageRes!=null)
				{
                    // LoadImage replaces the texture's size with that of the decoded image, so
                    // 1280x720 is only a starting size. Invalid Base64 throws a FormatException,
                    // which ends the whole loop through the catch below.
                    uvImageResLocalClass.uimageRes = new Texture2D(1280, 720);
                    byte[] uimageByte=System.Convert.FromBase64String(uimageRes.InnerXml);

                    uvImageResLocalClass.uimageRes.LoadImage(uimageByte);
				}

				XmlNode uimagelr=node.SelectSingleNode("uimagelr");
				if(uimagelr!=null)
				{
					uvImageResLocalClass.uimagelr=uimagelr.InnerText;
				}

				XmlNode ucontent=node.SelectSingleNode("ucontent");
				if(ucontent!=null)
				{
					uvImageResLocalClass.ucontent=ucontent.InnerXml;
				}

				XmlNode urotate=node.SelectSingleNode("urotate");
				if(urotate!=null)
				{
					uvImageResLocalClass.urotate=urotate.InnerXml;
				}
                
				XmlNode ubufferedImage=node.SelectSingleNode("ubufferedImage");
				if(ubufferedImage!=null)
				{
                    uvImageResLocalClass.ubufferedImage = new Texture2D(300, 300);
                    byte[] ubufferedImageByte = System.Convert.FromBase64String(ubufferedImage.InnerXml);

                    uvImageResLocalClass.ubufferedImage.LoadImage(ubufferedImageByte);
				}

				// An entry is added only after all of its children are read. An exception part way
				// through drops that entry and all later ones, but keeps the earlier ones.
				main.listUVImageRes.Add(uvImageResLocalClass);
			}
						
		} catch(Exception e) {
			
            Debug.Log("解析图片出错" + e.Message);
		}
		return main;		
	}

	/// <summary>
	/// Same parsing as the other overload, but it writes into the caller's object and returns that
	/// same reference. New entries are appended after any already in the list. Status and message
	/// are overwritten only when their elements are present, so values from an earlier call can
	/// remain.
	/// </summary>
	public static uvImageResMainLocal GetImage(String file, ref uvImageResMainLocal main)
	{
		XmlDocument doc = new XmlDocument();
		doc.XmlResolver = null;

		try {
			doc.LoadXml(file);
			XmlNodeList ustatusList = doc.GetElementsByTagName ("ustatus");
			XmlNode ustatus = null;
			if(ustatusList.Count>0)
			{
				ustatus=ustatusList[0];
			}
			
			if (ustatus != null)
			{
				main.ustatus=ustatus.InnerXml;
			}
			
			XmlNodeList umessageList = doc.GetElementsByTagName ("umessage");
			XmlNode umessage = null;
			if(umessageList.Count>0)
			{
				umessage=umessageList[0];
			}
			
			if (umessage != null)
			{
				main.umessage=umessage.InnerXml;
			}
			
			if(main.ustatus != "0")
			{
				return main;
			}
			
			XmlNodeList listUVImageResList=doc.GetElementsByTagName("listUVImageRes");
			foreach(XmlNode node in listUVImageResList)
			{
				uvImageResLocal uvImageResLocalClass=new uvImageResLocal();
				
				XmlNode uimage=node.SelectSingleNode("uimage");
				if(uimage != null)
				{
					uvImageResLocalClass.uimage=uimage.InnerText;
				}
				
				XmlNode uimageRes=node.SelectSingleNode("uimageRes");
				if(uimageRes!=null)
				{
					uvImageResLocalClass.uimageRes = new Texture2D(1280, 720);
					byte[] uimageByte=System.Convert.FromBase64String(uimageRes.InnerXml);
					
					uvImageResLocalClass.uimageRes.LoadImage(uimageByte);
				}
				
				XmlNode uimagelr=node.SelectSingleNode("uimagelr");
				if(uimagelr!=null)
				{
					uvImageResLocalClass.uimagelr=uimagelr.InnerText;
				}
				
				XmlNode ucontent=node.SelectSingleNode("ucontent");
				if(ucontent!=null)
				{
					uvImageResLocalClass.ucontent=ucontent.InnerXml;
				}
				
				XmlNode urotate=node.SelectSingleNode("urotate");
				if(urotate!=null)
				{
					uvImageResLocalClass.urotate=urotate.InnerXml;
				}
				
				XmlNode ubufferedImage=node.SelectSingleNode("ubufferedImage");
				if(ubufferedImage!=null)
				{
					uvImageResLocalClass.ubufferedImage = new Texture2D(300, 300);
					byte[] ubufferedImageByte = System.Convert.FromBase64String(ubufferedImage.InnerXml);
					
					uvImageResLocalClass.ubufferedImage.LoadImage(ubufferedImageByte);
				}
				
				main.listUVImageRes.Add(uvImageResLocalClass);
			}
			
		} catch(Exception e) {

            Debug.Log("解析图片出错" + e.Message);
		}
		return main;		
	}

	/// <summary>
	/// Joins pairs with no encoding, in dictionary enumeration order. For example, url "a" with
	/// {x:1, y:2} gives "a?x=1&amp;y=2". An empty dictionary returns the url unchanged.
	/// </summary>
	public static string GetOldParameters(string url, Dictionary<string, string> get)
	{
		String getImplode = string.Empty;
		if (get.Count > 0)
		{
			bool first = true;
			getImplode = "?";
			foreach (KeyValuePair<string, string> kv in get)
			{
				if (first)
				{
					first = false;
				}
				else
				{
					getImplode += "&";
				}
				getImplode = getImplode + kv.Key + "=" + kv.Value;
			}
		}

		return url + getImplode;
	}
	
	public static string GetParameters(string url, Dictionary<string, string> get)
	{
		String getImplode = string.Empty;
		if (get.Count > 0)
		{
			bool first = true;
			getImplode = "?";
			foreach (KeyValuePair<string, string> kv in get)
			{
				if (first)
				{
					first = false;
				}
				else
				{
					getImplode += "&";
				}
				// Unlike GetOldParameters, both key and value pass through WebServers'
				// JavaUrlEncode with UTF-8 first.
				getImplode = getImplode + WebServers.Instance().JavaUrlEncode(kv.Key, "UTF-8") + "=" + WebServers.Instance().JavaUrlEncode(kv.Value, "UTF-8");
			}
		}
		
		return url + getImplode;
	}
	
	/// <summary>
	/// Returns only the joined pairs, with no url and no leading "?". Each encoded key and value is
	/// upper-cased, which changes the data's own letters as well as escape digits. For example,
	/// {a:b} gives "A=B".
	/// </summary>
	public static string GetNewParameters(Dictionary<string, string> get)
	{
		String getImplode = string.Empty;
		if (get.Count > 0)
		{
			bool first = true;
			foreach (KeyValuePair<string, string> kv in get)
			{
				if (first)
				{
					first = false;
				}
				else
				{
					getImplode += "&";
				}
				getImplode = getImplode + WebServers.Instance().JavaUrlEncode(kv.Key, "UTF-8").ToUpper() + "=" 
					+ WebServers.Instance().JavaUrlEncode(kv.Value, "UTF-8").ToUpper();
			}
		}
		else 
		{
			getImplode=string.Empty;
		}
		return getImplode;
	}

}
