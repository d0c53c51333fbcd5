/*
 * Plays one particle system from an inspector array indexed by the enum value, so array order must
 * match eCommonParticle.
 */
using UnityEngine;

public class CommonParticleManager : MonoBehaviour 
{
	public enum eCommonParticle
	{
		changeLook,
		DateSceneChangeLook,
		InviteBoy,
		MAXCOUNT,
		Undefine,
	}

	public ParticleSystem[] commonParticleArr;

	public void PlaySystemParticle(eCommonParticle _particleType)
	{
		commonParticleArr[(int)_particleType].Play();
	}
}
