using UnityEngine;
using System.Xml;
using System.Collections.Generic;

public class ItemData : MonoBehaviour {

    public static ItemData instance;
    private XmlDocument xmlDoc;

    public List<ItemInfo> listItemInfo;
    
    /// <summary>
    /// Set in Awake so other scripts can reach instance from their Start, but listItemInfo is
    /// filled only once this Start has run.
    /// </summary>
    void Awake() {
        instance = this;
    }
    void Start () {
        xmlDoc = new XmlDocument();
        listItemInfo = new List<ItemInfo>();

        LoadItemInfo();
	}

    void LoadItemInfo()
    {
        TextAsset textAsset = (TextAsset)Resources.Load("ItemShop/item_info", typeof(TextAsset));
        xmlDoc.LoadXml(textAsset.text);
        XmlNodeList tmpItemInfo = xmlDoc.GetElementsByTagName("item");

        foreach (XmlNode itemInfo in tmpItemInfo)
        {
            XmlNodeList itemContent = itemInfo.ChildNodes;

            ItemInfo itemInfor = new ItemInfo();
            // Unknown child tags are skipped, and a missing tag leaves that field at its default.
            // Price and level must be plain integers or int.Parse throws.
            foreach (XmlNode xmll in itemContent)
            {
                switch (xmll.Name)
                {
                    case "name":
                        itemInfor.Name = xmll.InnerText;
                        break;
                    case "description":
                        itemInfor.Description = xmll.InnerText;
                        break;
                    case "price":
                        itemInfor.Price = int.Parse(xmll.InnerText);
                        break;
                    case "level":
                        itemInfor.Level = int.Parse(xmll.InnerText);
                        break;
                    default:
                        break;
                }
            }

            listItemInfo.Add(itemInfor);
        }
    }
}
