/*
 * Empty base type that lets the group controller hold different prologue stages in one array.
 */
using UnityEngine;

public class PrologueUnit : MonoBehaviour {
        
}
