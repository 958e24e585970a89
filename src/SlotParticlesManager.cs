/*
 * Plays and stops four assigned Animation clips for the win, level-up, go-to-slot and coin-rain
 * effects. Stopping the go-to-slot effect also stops three named particle systems under the object
 * tagged ParticleRoot, which Start looks up.
 */
using UnityEngine;

public class SlotParticlesManager : MonoBehaviour
{
	public GameObject particleRoot;
	
	public Animation winAnim;
	public Animation levelUpAnim;
	public Animation GoToSlotAnim;
	public Animation RainCoinAnim;
	
	void Awake()
	{
	}
	
	void Start()
	{
		// particleRoot stays unset until Start runs, so StopGoToSlotParticles needs Start to have
		// run first.
		particleRoot = GameObject.FindGameObjectWithTag("ParticleRoot");
	}

	void PlayWinParticles(){
		winAnim.Play();
	}

	void PlayLevelUpParticles(){
		levelUpAnim.Play();
	}

	void PlayGoToSlotParticles(){
		GoToSlotAnim.Play();
	}

	void StopGoToSlotParticles(){
		GoToSlotAnim.Stop();

		particleRoot.transform.Find("FxSparkFountain1").GetComponent<ParticleSystem>().Stop();
		particleRoot.transform.Find("FxSparkFountain2").GetComponent<ParticleSystem>().Stop();
		particleRoot.transform.Find("FxSparkFountain3").GetComponent<ParticleSystem>().Stop();
	}
}
