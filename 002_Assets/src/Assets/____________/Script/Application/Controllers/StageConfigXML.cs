/*
 * Loads the stage layout from two XML resources, "allstageconfig" and "yz", from the folder for
 * the current language. Each Map root's width and height go to UIClass statics, and each child
 * element becomes a StageMapConfig added to list or to yzlist.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Xml;
using System.Text;
using System.Globalization;

public class StageConfigXML
{
	public List<SystemStruct.StageMapConfig> list=new List<SystemStruct.StageMapConfig>();
	public List<SystemStruct.StageMapConfig> yzlist=new List<SystemStruct.StageMapConfig>();
	static Dictionary<string,int> ma;
	
	public StageConfigXML()
	{
		ParseXML("allstageconfig");
		ParseXML("yz");
	}
	
	void ParseXML(string filename)
	{
		XmlDocument xmlDoc=new XmlDocument();
		// With no resolver, external resources referenced in the XML are not fetched while
		// loading.
		xmlDoc.XmlResolver=null;
		
		TextAsset ta=(TextAsset)Resources.Load("XML"+UIClass.LanguangType+"/"+filename);
		string textString=Encoding.UTF8.GetString(ta.bytes);
		xmlDoc.LoadXml(textString);
		XmlNodeList nodelist=xmlDoc.SelectSingleNode("Map").ChildNodes;
		//获取地图大小
		if(filename=="yz")
		{
			// Invariant culture makes "." the decimal separator whatever the device locale is.
			UIClass.yzstageMapWith=float.Parse(((XmlElement)xmlDoc.SelectSingleNode("Map")).GetAttribute("width").ToString(),CultureInfo.InvariantCulture);
			UIClass.yzstageMapHeight=float.Parse(((XmlElement)xmlDoc.SelectSingleNode("Map")).GetAttribute("height").ToString(),CultureInfo.InvariantCulture);
		}
		else
		{
			UIClass.stageMapWith=float.Parse(((XmlElement)xmlDoc.SelectSingleNode("Map")).GetAttribute("width").ToString(),CultureInfo.InvariantCulture);
			UIClass.stageMapHeight=float.Parse(((XmlElement)xmlDoc.SelectSingleNode("Map")).GetAttribute("height").ToString(),CultureInfo.InvariantCulture);
		}
		
		
		// Each child of Map is one stage entry. Its own children fill the fields by name; unknown
		// names are ignored and missing ones keep their default values.
		foreach(XmlElement xl in nodelist)
		{
			SystemStruct.StageMapConfig sm=new SystemStruct.StageMapConfig();
			
			foreach(XmlElement xll in xl.ChildNodes)
			{
				switch(xll.Name)
				{
					case "Type":
					sm.type=int.Parse(xll.InnerText);
					break;
				case "PosX":
					sm.x=float.Parse(xll.InnerText,CultureInfo.InvariantCulture);
					break;
					case "PosY":
					sm.y=float.Parse(xll.InnerText,CultureInfo.InvariantCulture);
					break;
					case "Sprite":
					sm.useimage=xll.InnerText;
					break;
				

				}
			}
			if(filename=="yz")
			{
				yzlist.Add(sm);
			}
			else
			{
				list.Add(sm);
			}
			
		}
		
		
	}
}
