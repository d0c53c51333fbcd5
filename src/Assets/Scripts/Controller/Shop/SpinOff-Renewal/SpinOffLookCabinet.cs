/*
 * An empty subclass of LookCabinetController that adds no members.
 */
using UnityEngine;
using CommonDefine;
using BecomeSDK;

public class SpinOffLookCabinet : LookCabinetController
{
	
}
