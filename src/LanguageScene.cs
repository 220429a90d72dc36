/*
 * Shows the device's system language, as Unity's SystemLanguage enum name, in the assigned text
 * object at scene start.
 */
using AssemblyCSharp;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

public class LanguageScene : MonoBehaviour {

	public GameObject DeviceLanguageObject;
	Text _deviceLanguage;

	void Start () {

		_deviceLanguage = DeviceLanguageObject.GetComponent<Text> ();
		SystemLanguage sysLanguage = Application.systemLanguage;
		_deviceLanguage.text = Application.systemLanguage.ToString ();
	}
	
	void Update () {
	}
}
