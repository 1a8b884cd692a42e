/*
 * An object pool: each Buffer pre-creates inactive copies of one prefab and hands them out, and
 * ObjectBuffer indexes the buffers by prefab name in a static table so any code can fetch, clone
 * or release objects by key. Released pooled objects are only deactivated for reuse, while
 * overflow instances are destroyed.
 */
using System;
using System.Collections;
using UnityEngine;


#region

[Serializable]
public class Buffer
{
    public GameObject prefab;
    public int bufferSize;
    /// <summary>
    /// When true, every request returns the same first object instead of cycling through the pool.
    /// </summary>
    public bool reusable;

    GameObject[] objects;
    int index;
    GameObject obj;

    public void Init()
    {
        objects = new GameObject[bufferSize];
        for (int i = 0; i < bufferSize; i++)
        {
            objects[i] = createCurIndex();
        }
    }

    GameObject createCurIndex()
    {
        GameObject obj = GameObject.Instantiate(prefab);
        obj.SetActive(false);
        return obj;
    }

    public GameObject GetCloneObject()
    {
        GameObject obj = GameObject.Instantiate(prefab);
        obj.name = prefab.name;
        return obj;
    }     
    public GameObject GetGameObject()
    {
        if (objects == null)
        {
            Init();
        }
        if (reusable)
        {
            if (objects[0] == null)
            {
                Init();
            }
            return objects[0];
        }
        // Round-robin scan from index for an inactive object, recreating slots whose objects were
        // destroyed; e.g. with three slots, index 1 and slot 1 active, slot 2 is returned and
        // index moves to 0.
        for (int i = 0; i < bufferSize; i++)
        {
            obj = objects[index];

            if (obj == null)
            {
                objects[index] = createCurIndex();
                obj = objects[index];
            }


            if (!obj.activeSelf)
            {
                break;
            }

            index = (index + 1) % bufferSize;
        }


        // Every slot is in use, so an extra inactive instance is made; its marker name tells
        // DestroyBufferObject to destroy it rather than deactivate it.
        if (obj.activeSelf)
        {
            obj = GameObject.Instantiate(prefab);
            obj.SetActive(false);
            obj.name = "CanDestroy";
            return obj;
        }

        index = (index + 1) % bufferSize;

        return obj;
    }
}

#endregion

#region
public class ObjectBuffer : MonoBehaviour
{
    public Buffer[] objects;

    static Hashtable objectTables;
    
    #region init
    void Start()
    {

        DontDestroyOnLoad(this);
        initBuffer();

    }

    void initBuffer()
    {

        // The static table is built here in Start, so the static methods only work once an
        // ObjectBuffer has started; a repeated prefab name replaces the earlier buffer.
        objectTables = new Hashtable();

        foreach (Buffer buf in objects)
        {
            objectTables[buf.prefab.name] = buf;
        }
    }
    #endregion init

    #region GetTargetObject
    public static GameObject InstantiateObject(string key, bool isChangeToActive = true)
    {
        GameObject obj = (objectTables[key] as Buffer).GetGameObject();

        // An extra instance keeps its marker so DestroyBufferObject destroys it.
        if (obj.name != "CanDestroy")
        {
            obj.name = key;
        }

        obj.SetActive(isChangeToActive);
        return obj;
    }

    public static GameObject CloneObject(string key)
    {
        return (objectTables[key] as Buffer).GetCloneObject();
    }
    #endregion GetTargetObject

    #region 不可复用物体删除
    public static void DestroyBufferObject(GameObject obj)
    {
        if (obj.name == "CanDestroy")
        {
            MonoBehaviour.Destroy(obj);
        }
        else
        {
            obj.SetActive(false);
        }
    }
    #endregion
}
#endregion object pool
