/*
 * Shows one round count with its label on a rounds carousel panel and hands that count to
 * ChooseRoundsScene when touched. ObjectMoved sets render queues from the panel's depth, and
 * OnTouch acts only once.
 */
using UnityEngine;

public class RoundsPanel : MonoBehaviour
{
    private ChooseRoundsScene chooseRoundsScene;
    public Material cTextMat;
    public GameObject rounds, RoundsText;
    int numberRounds;
    bool touched;
    public void SetUpPanel(int round, string roundText)
    {
        // The scene is found here, so OnTouch only works after SetUpPanel has run.
        chooseRoundsScene = (ChooseRoundsScene)FindObjectOfType(typeof(ChooseRoundsScene));
        numberRounds = round;
        if (AssemblyCSharp.Prefs.GetLanguageValue() == "Czechia" | AssemblyCSharp.Prefs.GetLanguageValue() == "Polish"| AssemblyCSharp.Prefs.GetLanguageValue() == "Slovakia")
        {

        }
        rounds.GetComponent<TextMesh>().text = "" + round;
        RoundsText.GetComponent<TextMesh>().text = roundText;
        ObjectMoved();
    }
    void ObjectMoved()
    {
        // Nearer panels get higher queues and are drawn later. At z = 100, pos is 5: the body gets
        // 3005, children 0 and 1 get 3006, and child 2 gets 3007.
        int pos = Mathf.RoundToInt(105 - this.transform.position.z);
        this.GetComponent<Renderer>().material.renderQueue = pos + 3000;
        this.transform.GetChild(0).GetComponent<Renderer>().material.renderQueue = pos + 3001;
        this.transform.GetChild(1).GetComponent<Renderer>().material.renderQueue = pos + 3001;
        this.transform.GetChild(2).GetComponent<Renderer>().material.renderQueue = pos + 3002;
    }
    public void ChangePanel(int round)
    {
        numberRounds = round;
        rounds.GetComponent<TextMesh>().text = "" + round;
    }

    public void OnTouch()
    {
        // The flag makes a second touch do nothing, so the scene is ended only once.
        if (!touched)
        {
            touched = true;
            chooseRoundsScene.SetRounds(numberRounds);
            chooseRoundsScene.EndScene();
        }
    }
}
