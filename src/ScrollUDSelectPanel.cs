/*
 * Drives one panel in the score carousel. starList entries 0 to 4 are star icons, and entry 5 is
 * the name text. SetUpPanel must run first, because it finds the scene and carousel that the other
 * methods use. ScoreCarousel calls ChangePanel when it recycles the panel. ReportScore updates the
 * stars and passes the score to both the carousel and the scene.
 */
using UnityEngine;
using System.Collections.Generic;

public class ScrollUDSelectPanel : MonoBehaviour
{
    int panelNo;
    bool submitted;
    public Material cFontMat;
    public List<GameObject> starList;
    AssemblyCSharp.ScoreScene scoreScene;
    ScoreCarousel scoreCarousel;
    public void SetUpPanel(string playerName, int panelNumber)
    {
        scoreCarousel = (ScoreCarousel)FindObjectOfType(typeof(ScoreCarousel));
        scoreScene = (AssemblyCSharp.ScoreScene)FindObjectOfType(typeof(AssemblyCSharp.ScoreScene));
        panelNo = panelNumber;
        starList[5].GetComponent<TextMesh>().text = playerName;
        if (scoreScene.usingCFont)
        {
           
        }
        ObjectMoved();
    }

    public void ChangePanel(int playerNo, string newName, int score, bool sub)
    {
        panelNo = playerNo;
        submitted = sub;
        starList[5].GetComponent<TextMesh>().text = newName;
        // Names shorter than 12 characters get the larger size. ChangePanel sets the size both
        // ways, because a reused panel may have held a name of the other length.
        if (newName.Length < 12)
        {
            starList[5].GetComponent<TextMesh>().characterSize = 0.006f;
        }
        else
        {
            starList[5].GetComponent<TextMesh>().characterSize = 0.0043f;
        }
        // A score of 3 fills stars 0 to 2 and leaves 3 and 4 empty. A score above 5 fills all
        // five, and zero or less fills none.
        for (int i = 0; i < 5; i++)
        {
            if (i < score)
            {
                starList[i].GetComponent<Renderer>().material.mainTexture = scoreScene.filledStar;
            }
            else
            {
                starList[i].GetComponent<Renderer>().material.mainTexture = scoreScene.unfilledStar;
            }
        }
    }
    void ObjectMoved()
    {
        // At z = 100, the body's queue is 3005 and list entry i gets 3006 + i, so the name text,
        // entry 5, draws last.
        int pos = Mathf.RoundToInt(105 - this.transform.position.z);
        this.GetComponent<Renderer>().material.renderQueue = pos + 3000;
        for (int i = 0; i < starList.Count; i++)
        {
            starList[i].GetComponent<Renderer>().material.renderQueue = pos + 3001 + i;
        }
    }
    public void ReportScore(int newScore)
    {
        for (int i = 0; i < 5; i++)
        {
            if (i < newScore)
            {
                starList[i].GetComponent<Renderer>().material.mainTexture = scoreScene.filledStar;
            }
            else
            {
                starList[i].GetComponent<Renderer>().material.mainTexture = scoreScene.unfilledStar;
            }
        }
        // The carousel keeps that this player has now scored. SaveScore gets the old flag, so the
        // first score for this player goes out as false and later ones as true.
        scoreCarousel.ReportNewScore(panelNo, newScore, true);
        scoreScene.SaveScore(newScore, panelNo, submitted);
        submitted = true;
    }
}
