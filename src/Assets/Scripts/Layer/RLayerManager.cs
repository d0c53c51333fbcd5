/*
 * Keeps an ordered list of active layer controllers and treats the last entry as the topmost
 * layer. Layers add themselves on enable and remove themselves on disable. BackPrevLayer asks the
 * top layer to restore its predecessor and then drops it from the list.
 */
using System.Collections.Generic;

using UnityEngine;

public class RLayerManager : MonoBehaviour
{
    #region ********** [Public] Memeber Variable ********** 
    public List<RLayerController> layerList = new List<RLayerController>();
    #endregion

    #region ********** [Private] Memeber Variable ********** 
    #endregion
    
    //============================================================================================================================

    #region ********** Event ********** 
    private void Start()
    {
    }
    #endregion

    #region ********** [Public] Memeber Method ********** 
    public void AddLayer(RLayerController _layer)
    {
        // Duplicates are ignored, so a layer enabled again while still listed keeps its original
        // position.
        if (layerList.Contains(_layer))
        {
            return;
        }

        layerList.Add(_layer);
    }

    public void RemoveLayer(RLayerController _layer)
    {
        layerList.Remove(_layer);
    }

    public void BackPrevLayer()
    {       
        if(!IsNullList())
        {
            RLayerController layer = layerList[layerList.Count - 1];
            layer.GoBackPrevLayer();
            layerList.Remove(layer);    // the layer may have left the list on disable
            
        }
    }

    public bool IsNullList()
    {
        return (layerList.Count <= 0);
    }

    public void ClearLayer()
    {
        layerList.Clear();
    }

    #endregion
}
