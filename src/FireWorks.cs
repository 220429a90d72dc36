/*
 * Runs particle effects in three tiers. BeginEffect reads fadeMultiplier from the scene's
 * PerformScene and waits that many seconds. It then sends Emit to every object in the chosen
 * tier's array: level 1 uses levelA, 2 uses levelB and 3 uses levelC. EndEffect sends FadeEmit to
 * every object in all three arrays.
 */
using UnityEngine;

public class FireWorks : MonoBehaviour {
	
	public GameObject[] levelA;
	public GameObject[] levelB;
	public GameObject[] levelC;

	private int currentEffectLevel;
	private float fadeInTime;


	public void BeginEffect(int level){

		AssemblyCSharp.PerformScene perform = (AssemblyCSharp.PerformScene)FindObjectOfType(typeof(AssemblyCSharp.PerformScene));
		fadeInTime = perform.fadeMultiplier;
		currentEffectLevel = level;
		Invoke("TurnOnEffects", fadeInTime);
	}

	public void EndEffect(){

		// A level whose delayed start is still pending does not start after the stop.
		CancelInvoke();
		int i = 0;
		for(i = 0; i < levelA.Length; i++){
			levelA[i].SendMessage("FadeEmit");
		}
		for(i = 0; i < levelB.Length; i++){
			levelB[i].SendMessage("FadeEmit");
		}
		for(i = 0; i < levelC.Length; i++){
			levelC[i].SendMessage("FadeEmit");
		}

	}

	void TurnOnEffects(){
		
		int i = 0;
		
		// Levels other than 1 to 3 start nothing. A lower tier keeps emitting when a higher one
		// starts, since this method stops nothing.
		switch(currentEffectLevel){
			
		case 1:
			for(i = 0; i < levelA.Length; i++){
				levelA[i].SendMessage("Emit");
			}
			break;
		case 2:
			for(i = 0; i < levelB.Length; i++){
				levelB[i].SendMessage("Emit");
			}
			break;
		case 3:
			for(i = 0; i < levelC.Length; i++){
				levelC[i].SendMessage("Emit");
			}
			break;
			
		}

	}

}
