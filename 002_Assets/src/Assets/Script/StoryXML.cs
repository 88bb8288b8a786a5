/*
 * Loads the story XML for the current language, picks the Story whose id attribute equals index,
 * and turns each of its steps into one StorySetp entry in document order. Tags are matched exactly
 * as spelled in the file, including RoleTpye. Unrecognised tags are skipped, and a step missing a
 * tag leaves that field unset.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml;
using System.Text;

// 一段剧情的对话步骤（XML<语言>/story 里 id 为 index 的 Story）
// <Stories><Story id="1"><Step><RoleTpye>2</RoleTpye><RoleName>..</RoleName><RoleImage>1</RoleImage><RolePos>1</RolePos>
// <BGImage>0</BGImage><Body>..</Body><IsHide>0</IsHide></Step>...</Story>...</Stories>
public class StoryXML
{
	public List<SystemStruct.StorySetp> list = new List<SystemStruct.StorySetp>();

	public StoryXML(int index)
	{
		XmlDocument xmlDoc = new XmlDocument();
		xmlDoc.XmlResolver = null;

		TextAsset ta = (TextAsset)Resources.Load("XML" + UIClass.LanguangType + "/story");
		xmlDoc.LoadXml(Encoding.UTF8.GetString(ta.bytes));

		// SelectSingleNode returns only the first Story with a matching id; for example, index 3
		// matches id='3', and any later duplicates are ignored.
		XmlNode story = xmlDoc.SelectSingleNode("Stories/Story[@id='" + index + "']");
		foreach (XmlElement xl in story.ChildNodes)
		{
			SystemStruct.StorySetp step = new SystemStruct.StorySetp();
			foreach (XmlElement xll in xl.ChildNodes)
			{
				switch (xll.Name)
				{
				case "BGImage":
					step.BGImage = xll.InnerText;
					break;
				case "RoleTpye":
					step.RoleTpye = xll.InnerText;
					break;
				case "RoleName":
					step.RoleName = xll.InnerText;
					break;
				case "RoleImage":
					step.RoleImage = xll.InnerText;
					break;
				case "RolePos":
					step.RolePos = xll.InnerText;
					break;
				case "Body":
					step.Body = xll.InnerText;
					break;
				case "IsHide":
					step.IsHide = xll.InnerText;
					break;
				}
			}
			list.Add(step);
		}
	}
}
