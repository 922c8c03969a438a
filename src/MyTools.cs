/*
 * LoadSprite returns the SpriteRenderer sprite of a prefab in Resources, or logs and returns null
 * if nothing loads; GetXmlHeadStr appends a number to XmlHeadStr.
 */
using UnityEngine;

public class MyTools
{
    public static Sprite LoadSprite(string _name)
    {
        GameObject obj;
        obj = Resources.Load<GameObject>(_name);
        if(obj == null)
        {
            Debug.LogError("LoadSprite: " + _name);
            return null;
        }
        return obj.GetComponent<SpriteRenderer>().sprite;        
    }

    public static string GetXmlHeadStr(int _num)
    {
        return StaticData.XmlHeadStr + _num.ToString();
    }
}
