/*
 * Binds one input field to the stored rounds setting: Start shows the current value and registers
 * a listener so that every finished edit writes the typed string back to Prefs.
 */
using UnityEngine;
using UnityEngine.UI;
using Zenject;


namespace AssemblyCSharp
{
    public class SettingsScene : MonoBehaviour
    {
        public GameObject RoundInput;

        void Start()
        {
            InputField inputField = this.RoundInput.GetComponent<InputField>();
            inputField.text = Prefs.GetRoundsValue().ToString();
            inputField.onEndEdit.AddListener(RoundInputValueChanged);
        }

        public void RoundInputValueChanged(string arg0)
        {
            Debug.Log("Round Input Value Changed "+arg0);
            Prefs.SetRoundsValue(arg0);
        }

        
    }
}
