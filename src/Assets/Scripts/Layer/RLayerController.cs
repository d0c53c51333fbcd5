/*
 * Registers this layer with the shared layer manager whenever its GameObject becomes active, and
 * removes it when the GameObject becomes inactive. On enable it also starts the layer's background
 * music. GoBackPrevLayer hides a configured object and reactivates the previous layer's object,
 * whose own OnEnable then registers that layer again. A component flagged to skip automatic adding
 * neither plays music nor registers on enable, but it is still removed on disable.
 */
using UnityEngine;

public class RLayerController : MonoBehaviour
{
    #region ********** [Public] Memeber Variable ********** 
    public string layerBGM;
    public RLayerController prevLayerObj;
    public GameObject deactiveObj;
    public bool isHavePrev;
    public bool isDontUseAutoAddLayer;
    #endregion

    #region ********** [Private] Memeber Variable ********** 
    #endregion
    
    //============================================================================================================================

    #region ********** Event ********** 
    private void OnEnable()
    {
        DoEnable();
    }

    private void OnDisable()
    {
        DoDisable();
    }

    #endregion

    #region ********** [Public] Memeber Method ********** 
    public virtual void DoDisable() {

        // Skips removal while the application is quitting, so GameBase.Instance is not touched
        // during shutdown.
        if (GameBase.applicationIsQuitting)
        {
            return;
        }

        GameBase.Instance.layerManager.RemoveLayer(this);
         
    }

    public virtual void DoEnable() {
        
        if (isDontUseAutoAddLayer)
        {
            return;
        }


        SetLayerBGM();
        AddLayer();


    }
    
    private void SetLayerBGM()
    {
        GameBase.Instance.soundManager.PlayBGM(layerBGM);
    }

    public void AddLayer()
    {
        // A layer marked as having a previous layer is registered only when that previous layer
        // reference is set.
        if (isHavePrev)
        {
            if(prevLayerObj != null)
            {
                GameBase.Instance.layerManager.AddLayer(this);
            }
        }
        else
        {
            GameBase.Instance.layerManager.AddLayer(this);
        }
    }

    public virtual void GoBackPrevLayer()
    {
        if (deactiveObj != null)
        {
            deactiveObj.SetActive(false);
        }
        if (prevLayerObj != null)
        {
            prevLayerObj.gameObject.SetActive(true);
        }
    }
    #endregion
}
