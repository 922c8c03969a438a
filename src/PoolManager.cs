/*
 * Keeps named pools of inactive GameObjects, configured through the serializable itemsToPool list.
 * Start makes one holder child per item under this object, names it objName, and fills it with
 * amountToPool inactive copies. GetObj hands out the first inactive copy for a name and adds a new
 * copy when every copy is active. A copy goes back to its pool simply by being deactivated, since
 * availability is judged only by activeSelf.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class ObjectPoolItem
{
    public string objName;
    public GameObject objectToPool;
    public int amountToPool;
    public bool shouldExpand;
}

public class TestpoolMng : MonoBehaviour
{
    public List<ObjectPoolItem> itemsToPool;

    private Dictionary<string, List<GameObject>> pooledObjects;


    // Use this for initialization
    void Start()
    {
        pooledObjects = new Dictionary<string, List<GameObject>>();

        foreach (ObjectPoolItem item in itemsToPool)
        {
            GameObject parent = new GameObject();
            parent.name = item.objName;
            parent.transform.SetParent(this.transform);

            List<GameObject> objList = new List<GameObject>();
            for (int i = 0; i < item.amountToPool; i++)
            {
                GameObject obj = Instantiate(item.objectToPool);
                obj.SetActive(false);
                obj.transform.SetParent(parent.transform);
                objList.Add(obj);
            }
            // Dictionary.Add throws on a duplicate key, so each objName in itemsToPool must be
            // unique.
            pooledObjects.Add(item.objName, objList);
        }
    }
    /// <summary>
    /// 获得对象
    /// </summary>
    /// <returns></returns>
    public GameObject GetObj(string _str)
    {
        if (!pooledObjects.ContainsKey(_str))
        {
            Debug.LogError("get null str:" + _str);
            return null;
        }

        GameObject obj = null;
        foreach (GameObject item in pooledObjects[_str])
        {
            // Active copies count as in use; the first inactive one is taken.
            if (!item.activeSelf)
            {
                obj = item;
                break;
            }
        }

        if (obj == null)
        {
            foreach (ObjectPoolItem item in itemsToPool)
            {
                if (_str == item.objName)
                {
                    obj = Instantiate(item.objectToPool);
                    obj.SetActive(false);
                    // The holder is found by the name that Start gave it, which is objName.
                    Transform parent = transform.FindChild(_str);
                    obj.transform.SetParent(parent);
                    pooledObjects[_str].Add(obj);
                }
            }
        }
        obj.SetActive(true);
        return obj;
    }
}
