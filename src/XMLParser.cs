using UnityEngine;
using System;
using System.IO;
using System.Xml;
using System.Globalization;
using System.Collections.Generic;

/// <summary>
/// The game's data: the letters with their picture words and strokes (from the TextAsset
/// DataFiles/DefaultLetter), and what the player has saved (the teacher's ticked letters, the
/// report entries, the stickers and toys collected). The saved part is written with System.Xml
/// under Application.persistentDataPath and read back at the next start.
/// </summary>
public class XMLParser
{
	private static XMLParser xmlInst;

	/// <summary>
	/// Created and loaded on first use.
	/// </summary>
	public static XMLParser XMLInst
	{
		get
		{
			if (xmlInst == null)
			{
				xmlInst = new XMLParser();
				xmlInst.LoadData();
			}
			return xmlInst;
		}
	}

	/// <summary>
	/// One entry per letter, A to Z, in button order.
	/// </summary>
	public List<clsLetterInfo> lstLetterInfo = new List<clsLetterInfo>();
	/// <summary>
	/// The letter names, "A" to "Z".
	/// </summary>
	public List<string> LetterList = new List<string>();
	/// <summary>
	/// The report entries, oldest first.
	/// </summary>
	public List<clsShotsInfo> lstShotsInfo = new List<clsShotsInfo>();
	/// <summary>
	/// The stickers collected, as "group_number".
	/// </summary>
	public List<string> StickerList = new List<string>();
	/// <summary>
	/// The toys collected, as "1" to "25".
	/// </summary>
	public List<string> ToysList = new List<string>();
	/// <summary>
	/// The stickers put on the board, with where they were put.
	/// </summary>
	public List<clsStickers> lstStckrs = new List<clsStickers>();

	const string SaveFileName = "GameData.xml";

	XmlDocument defaultDoc;

	string SavePath
	{
		get { return Path.Combine(Application.persistentDataPath, SaveFileName); }
	}

	#region Load and save

	/// <summary>
	/// The letters come from DefaultLetter; the saved file, when there is one, adds the ticked
	/// flags, the report, the stickers and the toys.
	/// </summary>
	void LoadData()
	{
		UnityEngine.Object asset = Resources.Load("DataFiles/DefaultLetter");
		defaultDoc = new XmlDocument();
		if (asset != null)
		{
			defaultDoc.LoadXml(asset.ToString());
		}

		foreach (XmlElement letter in defaultDoc.GetElementsByTagName("Letter"))
		{
			clsLetterInfo info = new clsLetterInfo();
			info.Name = letter.GetAttribute("Name");
			info.Objectives = letter.GetAttribute("Objectives");
			info.IsUChecked = IsTrue(letter.GetAttribute("IsUChecked"));
			info.IsLChecked = IsTrue(letter.GetAttribute("IsLChecked"));
			lstLetterInfo.Add(info);
			LetterList.Add(info.Name);
		}

		if (File.Exists(SavePath))
		{
			try
			{
				XmlDocument saved = new XmlDocument();
				saved.Load(SavePath);
				ReadSavedData(saved);
			}
			catch (Exception e)
			{
				Debug.Log("Saved data could not be read: " + e.Message);
			}
		}
	}

	void ReadSavedData(XmlDocument saved)
	{
		foreach (XmlNode child in saved.DocumentElement.ChildNodes)
		{
			XmlElement node = child as XmlElement;
			if (node == null)
			{
				continue;
			}
			if (node.Name == "Letter")
			{
				clsLetterInfo info = FindLetter(node.GetAttribute("Name"));
				if (info != null)
				{
					info.IsUChecked = IsTrue(node.GetAttribute("IsUChecked"));
					info.IsLChecked = IsTrue(node.GetAttribute("IsLChecked"));
				}
			}
			else if (node.Name == "Report")
			{
				clsShotsInfo shot = new clsShotsInfo();
				shot.LetterName = node.GetAttribute("LetterName");
				shot.TimeOfDo = node.GetAttribute("TimeOfDo");
				shot.GameMode = node.GetAttribute("GameMode");
				shot.ImageName = node.GetAttribute("ImageName");
				lstShotsInfo.Add(shot);
			}
			else if (node.Name == "Sticker")
			{
				StickerList.Add(node.GetAttribute("Name"));
			}
			else if (node.Name == "Toy")
			{
				ToysList.Add(node.GetAttribute("Name"));
			}
			else if (node.Name == "BoardSticker")
			{
				clsStickers sticker = new clsStickers();
				sticker.LetterName = node.GetAttribute("Name");
				sticker.position = ParsePoint(node.GetAttribute("Position"));
				lstStckrs.Add(sticker);
			}
		}
	}

	/// <summary>
	/// Writes everything the player has saved, as a whole, over the previous file.
	/// </summary>
	public void SaveData()
	{
		XmlDocument doc = new XmlDocument();
		XmlElement root = doc.CreateElement("GameData");
		doc.AppendChild(root);

		foreach (clsLetterInfo info in lstLetterInfo)
		{
			XmlElement node = AddNode(root, "Letter");
			node.SetAttribute("Name", info.Name);
			node.SetAttribute("IsUChecked", info.IsUChecked.ToString());
			node.SetAttribute("IsLChecked", info.IsLChecked.ToString());
		}
		foreach (clsShotsInfo shot in lstShotsInfo)
		{
			XmlElement node = AddNode(root, "Report");
			node.SetAttribute("LetterName", shot.LetterName);
			node.SetAttribute("TimeOfDo", shot.TimeOfDo);
			node.SetAttribute("GameMode", shot.GameMode);
			node.SetAttribute("ImageName", shot.ImageName);
		}
		foreach (string sticker in StickerList)
		{
			AddNode(root, "Sticker").SetAttribute("Name", sticker);
		}
		foreach (string toy in ToysList)
		{
			AddNode(root, "Toy").SetAttribute("Name", toy);
		}
		foreach (clsStickers sticker in lstStckrs)
		{
			XmlElement node = AddNode(root, "BoardSticker");
			node.SetAttribute("Name", sticker.LetterName);
			node.SetAttribute("Position", FormatPoint(sticker.position));
		}

		try
		{
			Directory.CreateDirectory(Application.persistentDataPath);
			doc.Save(SavePath);
		}
		catch (Exception e)
		{
			Debug.Log("Data could not be saved: " + e.Message);
		}
	}

	#endregion

	#region Saved data

	/// <summary>
	/// Appends a report entry and saves it. time is "dd MMMM yyyy hh:mm:ss tt"; mode is "Tracing",
	/// "Teaching" or "Learning".
	/// </summary>
	public void CreateNode(string letter, string time, string mode, string imageName)
	{
		clsShotsInfo shot = new clsShotsInfo();
		shot.LetterName = letter;
		shot.TimeOfDo = time;
		shot.GameMode = mode;
		shot.ImageName = imageName;
		lstShotsInfo.Add(shot);
		SaveData();
	}

	public void CreateSticker(string stickerName)
	{
		StickerList.Add(stickerName);
		SaveData();
	}

	public void CreateToy(string toyName)
	{
		ToysList.Add(toyName);
		SaveData();
	}

	/// <summary>
	/// Sets one field ("IsUChecked" or "IsLChecked") of a letter to "True" or "False" and saves it.
	/// </summary>
	public void setGameDataField(string node, string field, string value, string letterName)
	{
		if (node == "Letter")
		{
			clsLetterInfo info = FindLetter(letterName);
			if (info != null)
			{
				if (field == "IsUChecked")
				{
					info.IsUChecked = IsTrue(value);
				}
				else if (field == "IsLChecked")
				{
					info.IsLChecked = IsTrue(value);
				}
			}
		}
		SaveData();
	}

	#endregion

	#region Letter strokes

	/// <summary>
	/// The strokes of a letter in one case ("UpperCase" or "LowerCase"), read from the text of
	/// DataFiles/DefaultLetter: one list of points per stroke, in writing order. The list is new on
	/// every call, so the caller may clear it.
	/// </summary>
	public List<List<Vector3>> FillData(string xmlText, string letter, string letterCase)
	{
		XmlDocument doc = new XmlDocument();
		doc.LoadXml(xmlText);
		return ReadStrokes(doc, letter, letterCase);
	}

	/// <summary>
	/// The points of one stroke (strokeNo counts from 1); empty when there is no such stroke.
	/// </summary>
	public Vector3[] GetPoints(string letter, string letterCase, int strokeNo)
	{
		List<List<Vector3>> strokes = ReadStrokes(defaultDoc, letter, letterCase);
		if (strokeNo < 1 || strokeNo > strokes.Count)
		{
			return new Vector3[0];
		}
		return strokes[strokeNo - 1].ToArray();
	}

	List<List<Vector3>> ReadStrokes(XmlDocument doc, string letter, string letterCase)
	{
		List<List<Vector3>> strokes = new List<List<Vector3>>();
		foreach (XmlElement node in doc.GetElementsByTagName("Letter"))
		{
			// Letter names are kept in upper case; the tracing screen may pass a lower-case one.
			if (string.Equals(node.GetAttribute("Name"), letter, StringComparison.OrdinalIgnoreCase))
			{
				XmlElement caseNode = node[letterCase];
				if (caseNode != null)
				{
					foreach (XmlElement stroke in caseNode.GetElementsByTagName("Stroke"))
					{
						List<Vector3> points = new List<Vector3>();
						foreach (string point in stroke.InnerText.Split(new char[] { ' ', '\t', '\r', '\n', ';' }, StringSplitOptions.RemoveEmptyEntries))
						{
							points.Add(ParsePoint(point));
						}
						strokes.Add(points);
					}
				}
				break;
			}
		}
		return strokes;
	}

	#endregion

	#region Helpers

	clsLetterInfo FindLetter(string letterName)
	{
		foreach (clsLetterInfo info in lstLetterInfo)
		{
			if (info.Name == letterName)
			{
				return info;
			}
		}
		return null;
	}

	static XmlElement AddNode(XmlElement parent, string name)
	{
		XmlElement node = parent.OwnerDocument.CreateElement(name);
		parent.AppendChild(node);
		return node;
	}

	static bool IsTrue(string value)
	{
		return string.Equals(value, "True", StringComparison.OrdinalIgnoreCase);
	}

	/// <summary>
	/// "x,y,z" (or "x,y") in invariant culture.
	/// </summary>
	static Vector3 ParsePoint(string text)
	{
		string[] parts = text.Split(',');
		Vector3 point = Vector3.zero;
		if (parts.Length > 0) point.x = float.Parse(parts[0], CultureInfo.InvariantCulture);
		if (parts.Length > 1) point.y = float.Parse(parts[1], CultureInfo.InvariantCulture);
		if (parts.Length > 2) point.z = float.Parse(parts[2], CultureInfo.InvariantCulture);
		return point;
	}

	static string FormatPoint(Vector3 point)
	{
		return point.x.ToString(CultureInfo.InvariantCulture) + "," + point.y.ToString(CultureInfo.InvariantCulture) + "," + point.z.ToString(CultureInfo.InvariantCulture);
	}

	#endregion
}

/// <summary>
/// One letter: its name ("A"), its picture words ("apple,ant") and whether the teacher ticked its
/// upper and lower case.
/// </summary>
public class clsLetterInfo : IABC
{
	public bool IsUChecked { get; set; }
	public bool IsLChecked { get; set; }
	public string Objectives { get; set; }
	public string Name { get; set; }
}

/// <summary>
/// A sticker put on the board: its name ("group_number") and local position.
/// </summary>
public class clsStickers : StickerData
{
	public clsStickers()
	{
	}
	public string LetterName { get; set; }
	public Vector3 position { get; set; }
}
