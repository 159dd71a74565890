/*
 * Loads item definitions from an XML resource into listItemInfo when the component starts, and
 * exposes the component through a static instance set in Awake. Each item element becomes one
 * ItemInfo, filled from its child elements.
 */
using UnityEngine;
using System.Xml;
using System.Collections.Generic;

public class ItemData : MonoBehaviour {

    public static ItemData instance;
    private XmlDocument xmlDoc;

    public List<ItemInfo> listItemInfo;
    
    void Awake() {
        instance = this;
    }
    /// <summary>
    /// The document and the list are created here before LoadItemInfo runs, so entries assigned to
    /// listItemInfo in the Inspector are replaced.
    /// </summary>
    void Start () {
        xmlDoc = new XmlDocument();
        listItemInfo = new List<ItemInfo>();

        LoadItemInfo();
	}

    void LoadItemInfo()
    {
        // The path is relative to a Resources folder; if the asset is absent, Resources.Load
        // returns null and reading text throws.
        TextAsset textAsset = (TextAsset)Resources.Load("ItemShop/item_info", typeof(TextAsset));
        xmlDoc.LoadXml(textAsset.text);
        // GetElementsByTagName matches item elements at any depth, in document order, so the list
        // order follows the file.
        XmlNodeList itemNodes = xmlDoc.GetElementsByTagName("item");

        foreach (XmlNode itemNode in itemNodes)
        {
            XmlNodeList itemContent = itemNode.ChildNodes;

            ItemInfo itemInfo = new ItemInfo();
            foreach (XmlNode child in itemContent)
            {
                // Unknown child names are ignored, and a missing child leaves that ItemInfo field
                // at its default.
                switch (child.Name)
                {
                    case "name":
                        itemInfo.Name = child.InnerText;
                        break;
                    case "description":
                        itemInfo.Description = child.InnerText;
                        break;
                    case "price":
                        // int.Parse throws on non-integer text such as "12.5", which stops loading
                        // and drops every later item.
                        itemInfo.Price = int.Parse(child.InnerText);
                        break;
                    case "level":
                        itemInfo.Level = int.Parse(child.InnerText);
                        break;
                    default:
                        break;
                }
            }

            listItemInfo.Add(itemInfo);
        }
    }
}
