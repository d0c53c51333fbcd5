using UnityEngine; 
using standardEnum = CommonDefine; 

public class LikePointCheckPopup : RPopupController 
{
	public GameObject unitRoot; 
	public LikePointCheckUnit boyUnit; 
	public UIGrid unitGrid; 
	
	/// <summary>
	/// Raises the open popup event.
	/// </summary>
	public override void OnOpenPopup ()
	{
		base.OnOpenPopup ();
		
		// Set boy unit
		this.SetBoyUnit(); 
	}
	
	/// <summary>
	/// Sets the boy unit.
	/// </summary>
	private void SetBoyUnit () 
	{
		// One unit per character type 0 to 5; the counter is cast straight to eCharacterType.
		for( int boytype = 0; boytype < 6; boytype++ )
		{
			var unit = Instantiate( this.boyUnit ) ; 
			unit.transform.parent = this.unitRoot.transform; 
			// Setting parent keeps the world transform, so local position and scale are reset.
			unit.transform.localPosition = Vector3.zero; 
			unit.transform.localScale = Vector3.one; 
			
			// setting unit
			unit.SetBoyUnit( (standardEnum.eCharacterType)boytype ); 
		}
		// Flagged once, after all six units exist.
		this.unitGrid.repositionNow = true; 
	}
	
	/// <summary>
	/// Raises the buy hint pop btn event.
	/// </summary>
	public void OnBuyHintPopBtn () 
	{	
		// Popup close
		this.OnClosePopup();
		
		// create a buy hint popup
		WaitRoomSceneManager.Instance.OnOpenBuyHintPop();
	}
	
	/// <summary>
	/// Raises the open cloth box button event.
	/// </summary>
	public void OnOpenClothBoxBtn () 
	{
		WaitRoomSceneManager.Instance.OnOpenClothBox(); 
		this.OnClosePopup(); 
		EventManager.ACTION_OPEN_CLOTH(); 
	}
}
