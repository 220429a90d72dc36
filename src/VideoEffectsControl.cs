/*
 * Runs a timed visual-effect show. TriggerRandomEffect, or TriggerSpecificEffect(2, 2) when
 * startNow is set, places a foreground effect prefab at the effects camera's position and sends it
 * BeginEffect(1). It can also place a background prefab there. Update then steps up by time since
 * Start: past 20 s it sends BeginEffect(2) and fades in the background when bgEffect is 2, past 40
 * s it sends BeginEffect(3), and past 60 s it sends EndEffect. effectLevel records the current
 * stage, so each message goes out only on entering that stage.
 */
using UnityEngine;
using System.Collections.Generic;

public class VideoEffectsControl : MonoBehaviour {

	public List<GameObject> effectObjects;
	private AssemblyCSharp.PerformScene performScene;

	public GameObject effectsCamera;
	private GameObject effectGO;
	private GameObject bgEffectGO;

	private float fadeTime;

	private float startTime;
	private float timing;
	private int bgEffect;

	public bool startNow;

	private enum EffectLevel
	{
		NotSet,
		A,
		B,
		C,
		Finished
	}

	private EffectLevel effectLevel;

	private void Start()
	{
		effectLevel = EffectLevel.NotSet;
		// Stage timing counts from Start, not from when an effect is triggered.
		startTime = Time.time;

		if(startNow)
		{
			TriggerSpecificEffect(2, 2);
		}
	}

	void Update(){
		timing = Time.time - startTime;
		if(timing > 60f) //end
		{
			if(effectLevel != EffectLevel.Finished)
			{
				Debug.Log("end of effects!");
				effectLevel = EffectLevel.Finished;
				effectGO.SendMessage("EndEffect");
			}
		}
		else if(timing > 40f) //level 3
		{
			if(effectLevel != EffectLevel.C)
			{
				Debug.Log("taking effects to level 3!");
				effectLevel = EffectLevel.C;
				effectGO.SendMessage("BeginEffect", 3);
			}
		}
		else if(timing > 20f) //level 2
		{
			if(effectLevel != EffectLevel.B)
			{
				Debug.Log("taking effects to level 2!");
				effectLevel = EffectLevel.B;
				effectGO.SendMessage("BeginEffect", 2);

				if(bgEffect == 2){
					bgEffectGO.BroadcastMessage("FadeIn");
				}
			}
		}
		else
		{
			// Stage A only records the state, because BeginEffect(1) was already sent when the
			// effect was created.
			if(effectLevel != EffectLevel.A)
			{
				Debug.Log("taking effects to level 1!");
				effectLevel = EffectLevel.A;
			}
		}
	}

	private void TriggerSpecificEffect(int i, int bg)
	{
		effectGO = (GameObject)GameObject.Instantiate(effectObjects[i], new Vector3(effectsCamera.transform.position.x, effectsCamera.transform.position.y, effectsCamera.transform.position.z), Quaternion.identity);
		effectGO.SendMessage("BeginEffect", 1);
		
		bgEffect = bg;
		if(bgEffect != 3){
			// The background prefab index is 7 + bgEffect, so bgEffect 2 uses effectObjects[9]; a
			// value of 3 means no background object.
			bgEffectGO = (GameObject)GameObject.Instantiate(effectObjects[7 + bgEffect], new Vector3(effectsCamera.transform.position.x, effectsCamera.transform.position.y, effectsCamera.transform.position.z), Quaternion.identity);
		}
	}

	public void TriggerRandomEffect(){

		// Integer Random.Range excludes its upper bound, so i is 0 to 3 and bgEffect is 2 or 3.
		int i = Random.Range(0, 4);
		bgEffect = Random.Range(2, 4);

		// Avoids repeating the previous pick saved in PlayerPrefs by moving to the next value with
		// wraparound. For example, a last value of 3 and a roll of 3 gives 0, and a repeated
		// bgEffect of 3 becomes 2.
		if(PlayerPrefs.HasKey("LastEffect") && i == PlayerPrefs.GetInt("LastEffect"))
		{
			i ++;
			if(i == 4)
			{
				i = 0;
			}
		}

		if(PlayerPrefs.HasKey("LastBGEffect") && bgEffect == PlayerPrefs.GetInt("LastBGEffect"))
		{
			bgEffect ++;
			if(bgEffect == 4)
			{
				bgEffect = 2;
			}
		}

		PlayerPrefs.SetInt("LastEffect", i);
		PlayerPrefs.SetInt("LastBGEffect", bgEffect);
		PlayerPrefs.Save();

		effectGO = (GameObject)GameObject.Instantiate(effectObjects[i], new Vector3(effectsCamera.transform.position.x, effectsCamera.transform.position.y, effectsCamera.transform.position.z), Quaternion.identity);
		effectGO.SendMessage("BeginEffect", 1);

		if(bgEffect != 3){
			bgEffectGO = (GameObject)GameObject.Instantiate(effectObjects[7 + bgEffect], new Vector3(effectsCamera.transform.position.x, effectsCamera.transform.position.y, effectsCamera.transform.position.z), Quaternion.identity);
		}
	}

	/// <summary>
	/// Only the foreground effect gets EndEffect here; the background object gets no message.
	/// </summary>
	public void StopEffects(){
		effectGO.SendMessage("EndEffect");
	}

}
