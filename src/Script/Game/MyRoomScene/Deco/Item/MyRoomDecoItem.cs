using UnityEngine;
using System;


/// <summary>
/// My room decoration.
/// </summary>
public class MyRoomDecoItem : MonoBehaviour 
{
	public Animator 		catAni;						// Animator of cat
	/// <summary>
	/// Indexed by the eItemType value; one object per type.
	/// </summary>
	public GameObject[] 	itemArr;					// Array of Item

	/// <summary>
	/// Indexed by the eItemType value, like itemArr.
	/// </summary>
	public Transform[]		effectPosArr;				// An array of flower effect position
	public GameObject		effectGroupObj;				// A root of effect 
	public ParticleSystem 	activeEffect;				// An particle which controling on and off
	public string 			effectSFX;					// An effect of sound
    public Animation		effectFlowerAni;			// An animation of flower efect
    public GameObject 		effectFlowerObj;			// A root of flower efect 
    


    #region Normal functions


    /// <summary>
    /// Enable이 됬을 때 실행
    /// </summary>
    void OnEnable()
	{
		EventManager.EVENT_SELECT_ITEM 	+= ActionSelectItem;

		// Everything is hidden first, because SetSelectItem toggles objects rather than setting
		// them.
		InitActive();
		SetSelectItem();
	}




    /// <summary>
    /// disable이 됬을 때 실행
    /// </summary>
    void OnDisable()
	{
		EventManager.EVENT_SELECT_ITEM 	-= ActionSelectItem;
	}




	/// <summary>
	/// 활성화될 아이템들을 초기화
	/// </summary>
	public void InitActive()
	{
		for(int i=0; i<itemArr.Length; i++)
			itemArr[i].SetActive( false );
	}




    /// <summary>
    /// 이전에 선택된 아이템들을 세팅해준다.
    /// </summary>
    void SetSelectItem()
	{
		// Same key the item cabinet writes, e.g. "3,7,19".
		string dataList 	= Singleton<GameBase>.Instance.dataManager.GetData( "MyRoomSelectItem", string.Empty );
		
		if( string.IsNullOrEmpty( dataList ) )
			return;
		
		string[] itemData 	= dataList.Split(',');
		
		for(int i=0; i<itemData.Length; i++)
		{
			// Toggles on a hidden object. A number listed twice cancels itself out, and a number
			// outside itemArr throws.
			itemArr[ Convert.ToInt32(itemData[i]) ].SetActive( 
				!itemArr[ Convert.ToInt32(itemData[i]) ].activeSelf );
		}
	}




    /// <summary>
    /// 고양이 쓰다듬기
    /// </summary>
    public void OnTouchCat()
	{
        // Restarts the wake-up clip from its beginning on each touch.
        catAni.PlayInFixedTime("MyRoom_Cat_WakeUp");

        // Skips the sound if it is still playing, so touches do not stack it.
        if (!AudioController.IsPlaying("cat_soft"))
			AudioController.Play("cat_soft");
    }




    /// <summary>
    /// 아이템이 선택됨.
    /// </summary>
    /// <param name="_selectItemType">아이템 타입</param>
    public void ActionSelectItem( MyRoomDecoManager.eItemType _selectItemType )
	{
        effectFlowerObj.SetActive( true );
        effectFlowerAni.Play();

        // The effect is moved to the chosen item's position before it plays.
        effectGroupObj.transform.localPosition 	= effectPosArr[ _selectItemType.GetHashCode() ].localPosition;
		activeEffect.Play();
        AudioController.Play(effectSFX);
        // Flips visibility, matching the add/remove toggle the cabinet saves, so the scene and the
        // save agree.
        itemArr[ _selectItemType.GetHashCode() ].SetActive( !itemArr[ _selectItemType.GetHashCode() ].activeSelf );
	}
	
	#endregion
}
