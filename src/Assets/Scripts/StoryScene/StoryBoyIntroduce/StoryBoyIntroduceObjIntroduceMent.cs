/*
 * Adds nothing to StoryBoyIntroduceMentManager; this subclass only gives its role a separate
 * component type.
 */
using UnityEngine;
using BecomeSDK;

public class StoryBoyIntroduceObjIntroduceMent : StoryBoyIntroduceMentManager
{

}
