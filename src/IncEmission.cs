/*
 * Sets a ParticleSystem's emission rate in response to the Emit and FadeEmit messages that effect
 * controllers send.
 */
using UnityEngine;

public class IncEmission : MonoBehaviour {

	private ParticleSystem partSys;

	public int startingEmit;

	public bool increase;
	public float startTime;

	public void Emit(){
		partSys = GetComponent<ParticleSystem>();
		if(increase){
			// With increase set, the rate goes up by one every 5 s after startTime; otherwise it
			// goes up once. Example: startingEmit 10 gives a rate of 11, then 12 five seconds
			// later.
			InvokeRepeating("IncreaseEmission", startTime, 5f);
		} else {
			IncreaseEmission();
		}
	}
	
	private void IncreaseEmission(){
		var emiss = partSys.emission;
		emiss.enabled = true;
		startingEmit ++;
		emiss.rateOverTime = (float)startingEmit;


	}

	public void FadeEmit(){
		CancelInvoke();

		// Looked up here because FadeEmit can arrive before any Emit has cached the component.
		if(partSys == null)
		{
			partSys = GetComponent<ParticleSystem>();
		}

		var emiss = partSys.emission;
		emiss.rateOverTime = (ParticleSystem.MinMaxCurve)0f;

	}

}
