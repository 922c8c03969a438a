/*
 * Loads XML text assets from Unity Resources and caches each as a table keyed by file name,
 * through one lazily created shared instance. LoadFile parses a name only on its first call, and
 * ReadFile returns the cached table, so a name must be loaded before ReadFile gives anything but
 * null.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Xml.Linq;

public class XmlHelper
{
    private static XmlHelper instance = null;

    public static string filePath;

    private Dictionary<string, TableValue> tableDict;

    public XmlHelper()
        : base()
    {
    }



    public static XmlHelper GetInstance()
    {
        if (instance == null)
        {
            instance = new XmlHelper();

        }

        return instance;
    }



    public void LoadFile(string filename)
    {
        // The dictionary is created lazily here, which is why ReadFile must null-check it.
        if (tableDict == null)
        {
            tableDict = new Dictionary<string, TableValue>();
        }



        TableValue table;
        // A name already cached returns without reparsing.
        if (tableDict.TryGetValue(filename, out table))
        {
            return;
        }


        LoadXmlFile(filename);

    }

    public TableValue ReadFile(string filename)
    {
        if (tableDict != null && tableDict.ContainsKey(filename))
        {
            return tableDict[filename];
        }

        return null;
    }




    private void LoadXmlFile(string filename)
    {
        // Resources.Load returns null for a missing asset, so ToString then throws.
        var textAsset = Resources.Load(filename).ToString();

        XDocument doc = XDocument.Parse(textAsset);



        TableValue table = new TableValue();
        //读取表


        XElement plist = doc.Element("plist");
        // Each child of the root becomes a line keyed by its element name, and each grandchild
        // becomes an item, e.g. <plist><a><hp>5</hp></a></plist> gives line "a" with "hp"="5".
        foreach (XElement row in plist.Elements())
        {
            LineValue line = new LineValue();
            //读行
            IEnumerable<XElement> eles = row.Elements();
            foreach (XElement ele in eles)
            {
                //读列
                line.AddItem(ele.Name.ToString(), ele.Value);
            }

            //加入表
            table.AddLine(row.Name.ToString(), line);
        }

        // The table is cached only after a complete parse, so a failed parse caches nothing.
        tableDict.Add(filename, table);

    }

}
