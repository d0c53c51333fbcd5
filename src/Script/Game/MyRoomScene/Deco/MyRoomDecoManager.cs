
/*
 * Declares the enums whose integer values serve as indices and saved numbers across the room
 * decoration scripts, and lets a UI call open the decoration cabinet.
 */
using UnityEngine;

/// <summary>
/// My room decoration manager.
/// </summary>
public class MyRoomDecoManager : MonoBehaviour 
{
    public enum eRoomDecoType
    {
        Furniture,
        Item,
        Icon,
        MAXCOUNT
    }
    public enum eDesignType
    {
        /// <summary>
        /// Vintage is 0, so it is the default design written for every interior slot on first run.
        /// </summary>
        Vintage,
        Romantic,
        Nature,
        Space,
        Vivid,
        MAXCOUNT
    }
    public enum eInteriorType
    {
        Bottom,
        Wall,
        BookShelf,
        Desk,
        Bed,
        /// <summary>
        /// Interior loops stop at MAXCOUNT, so Carpet gets no slot and is only used to name the bed
        /// deco sprite.
        /// </summary>
        MAXCOUNT,
        Carpet
    }
    public enum eItemType
    {
        Slipper,
        DryFlower,
        Lotion,
        Mirror,
        Window,
        Coushion,
        RabbitDoll,
        TurtleDoll,
        Garland,
        MiniPot,
        NovelBooks,
        Clock,
        MemoryFrame,
        StandLight,
        MajorBooks,
        Radio,
        Laptop,
        Carpet,
        MoonLight,
        /// <summary>
        /// Item lists save these values as numbers, so Cat is stored as "19".
        /// </summary>
        Cat,
        MAXCOUNT
    }

    public MyRoomDecoCabinetManager         decoCabinetObj;       // A object of deco cabinet


    private void OnEnable()
    {
    }


    /// <summary>
    /// Cabinet 오브젝트를 설정해준다.
    /// </summary>
    public void OnShowDecoCabinet()
    {
        decoCabinetObj.SetShow( true );
    }
}
