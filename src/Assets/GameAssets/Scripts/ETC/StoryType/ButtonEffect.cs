/*
 * Restarts a button's tween from its beginning every time the object is enabled.
 */
using UnityEngine;

public class ButtonEffect : MonoBehaviour
{

  public UITweener buttonTweener;


  void OnEnable()
  {
    this.DoStartTweener();
  }

  private void DoStartTweener()
  {
    buttonTweener.enabled = true;
    buttonTweener.ResetToBeginning();
    buttonTweener.PlayForward();
  }
}
