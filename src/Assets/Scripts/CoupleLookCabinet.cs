/*
 * Declares a cabinet type that adds nothing to LookCabinetController.
 */
using UnityEngine;

public class CoupleLookCabinet : LookCabinetController {
	
}
