/*
 * Keeps a fixed set of existing GameObjects keyed by name. It lends one by moving it under a
 * caller's parent and takes it back by moving it under poolObj. Objects are never cloned, so each
 * name maps to one object that can be in use in only one place at a time. The name table is filled
 * lazily on first use.
 */
using UnityEngine;
using System.Collections.Generic;

public class GObjectPool : MonoBehaviour {

    public Transform poolObj = null;
    public GameObject[] gObjs;
    private Dictionary<string, GameObject> pool = new Dictionary<string, GameObject>();

    private void init()
    {
        if(poolObj == null)
        {
            poolObj = this.gameObject.transform;
        }

        pool.Clear();

        for (int i = 0; i < gObjs.Length; i++)
        {
            // Names must be unique: a repeated name makes Add throw, which stops filling the
            // table.
            pool.Add(gObjs[i].name, gObjs[i]);
        }
    }

    public GameObject getObject(string objName)
    {
        // An empty table triggers init, so with an empty gObjs array init reruns on every call.
        if(pool.Count < 1)
        {
            init();
        }

        if (pool.ContainsKey(objName))
        {
            return pool[objName];
        }
        else
        {
            Debug.LogError("GObjectPool getObject objName error. not contain in pool : " + objName);
        }

        return null;
    }

    public GameObject UseObject(Transform parant, string objName)
    {
        GameObject temp = getObject(objName);

        if(temp != null)
        {
            if (pool[objName].transform.parent != parant)
            {
                // Passing false keeps the object's local position, rotation and scale relative to
                // the new parent.
                pool[objName].transform.SetParent(parant, false);
            }
            return pool[objName];
        }
        else
        {
            Debug.LogError("GObjectPool UseObject objName error. not contain in pool : " + objName);
        }

        return null;
    }

    public void UnUseObject(GameObject obj)
    {
        if (pool.Count < 1)
        {
            init();
        }
        
        if(pool.ContainsValue(obj))
        {
            obj.transform.SetParent(poolObj, false);
        }
        else
        {
            Debug.LogError("GObjectPool UnUseObject obj error. not contain in pool : " + obj.name);
        }
    }

    public void UnUseAllObject()
    {
        for (int i = 0; i < gObjs.Length; i++)
        {
            if(gObjs[i].transform.parent != poolObj)
            {
                UnUseObject(gObjs[i]);
            }
        }
    }
}
