using UnityEngine;

/// <summary>
/// Adds nothing to UIDragDropItem; it gives drag-and-drop objects their own type.
/// </summary>
public class DraggableObj : UIDragDropItem
{
	
}
