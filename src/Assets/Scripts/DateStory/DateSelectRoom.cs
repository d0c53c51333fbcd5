/*
 * Subclasses RLayerController without adding any members of its own.
 */
using UnityEngine;

public class DateSelectRoom : RLayerController
{
}
