/*
 * On each enable, registers its camera with the page effect manager as the current particle
 * camera, replacing any camera registered before.
 */
using UnityEngine;

public class RParticleCam : MonoBehaviour
{
    #region ********** [Public] Memeber Variable ********** 
    public Camera particleCam;
    #endregion

    #region ********** [Private] Memeber Variable ********** 
    #endregion
    
    //============================================================================================================================

    #region ********** Event ********** 
    private void OnEnable()
    {
        GameBase.Instance.pageEffectManager.SetParticleCam(particleCam);
    }
    #endregion
}
