/*
 * Looks up sprites from the sprites array by asset name, building the table lazily on the first
 * lookup; an unknown name logs an error and returns null.
 */
using UnityEngine;
using System.Collections.Generic;

public class ImagePool : MonoBehaviour {

    public Sprite[] sprites = null;
    private Dictionary<string, Sprite> pool = new Dictionary<string, Sprite>();

    private void init()
    {
        pool.Clear();

        for (int i = 0; i < sprites.Length; i++)
        {
            // A repeated sprite name makes Add throw.
            pool.Add(sprites[i].name, sprites[i]);
        }
    }

    public Sprite getImage(string imgName)
    {
        if (pool.Count < 1)
        {
            init();
        }

        if (pool.ContainsKey(imgName))
        {
            return pool[imgName];
        }
        else
        {
            Debug.LogError("ImagePool getImage imgName error. not contain in pool : " + imgName);
        }

        return null;
    }
}
