/*
 * Runs a carousel of player names with star scores. BuildPanels maps six panels to the first three
 * and last three players. Unlike the rounds carousel, the panel values step by 1 and wrap over
 * player indices. CheckForPanelSwitch shifts panelData when the base's rearPanelNo changes and
 * refreshes the two rear panels. Those panels get the stored name, score and submitted flag, so a
 * score set earlier reappears when its player comes round again.
 */
using UnityEngine;

public class ScoreCarousel : ImprovedCarousel
{
    string[] playerNames;
    int[] playerScores;
    bool[] submitted;
    int lastRearPanelNo;
    int[] panelData;
    void Start()
    {
        touchBlocker.transform.parent = null;
    }

    public void BuildPanels(string[] plyrNms)
    {
        playerNames = plyrNms;
        playerScores = new int[playerNames.Length];
        submitted = new bool[playerNames.Length];
        panelData = new int[6];
        panelData[0] = 0;
        panelData[1] = 1;
        // With five players the panels map to 0, 1, 2, 2, 3, 4. With three players they map to 0,
        // 1, 2, 0, 1, 2. With one or two players, only that many panels are built.
        if (playerNames.Length > 2)
        {
            panelData[2] = 2;
            panelData[3] = playerNames.Length-3;
            panelData[4] = playerNames.Length-2;
            panelData[5] = playerNames.Length-1;
            BuildPanelsNow(6, 0);
        }
        else
        {
            BuildPanelsNow(playerNames.Length, 0);
        }

        // panelList.Count equals the number of panels built, so only the filled entries of
        // panelData are read.
        for (int i = 0; i < panelList.Count; i++)
        {
            ScrollUDSelectPanel panel = panelList[i].GetComponent<ScrollUDSelectPanel>();
            panel.SetUpPanel(playerNames[panelData[i]], panelData[i]);
        }
        lastRearPanelNo = 3;
    }
    public void TouchedScreen(Vector2 pos)
    {
        ScrollBarMoved(1 - pos.y);
        CheckForPanelSwitch();
    }
    void Update()
    {
        CheckForSpin();
        CheckForPanelSwitch();
    }
    void CheckForPanelSwitch()
    {
        if (rearPanelNo != lastRearPanelNo)
        {
            int dir = rearPanelNo - lastRearPanelNo;

            if (dir == -5) { dir = 1; }
            if (dir == 5) { dir = -1; }
            if (dir == 1) //down
            {
                panelData[5] = panelData[0];
                panelData[0] = panelData[1];
                panelData[1] = panelData[2];
            }
            if (dir == -1) //up
            {
                panelData[1] = panelData[0];
                panelData[0] = panelData[5];
                panelData[5] = panelData[4];
            }
            // With five players, a panelData[1] of 4 makes panelData[2] wrap to 0. A panelData[5]
            // of 0 makes panelData[4] wrap to 4.
            panelData[2] = panelData[1] + 1;
            if (panelData[2] > playerNames.Length-1) { panelData[2] = 0; }
            panelData[4] = panelData[5] - 1;
            if (panelData[4] < 0) { panelData[4] = playerNames.Length-1; }

            ScrollUDSelectPanel panel = panelList[rearTopPanel].GetComponent<ScrollUDSelectPanel>();
            panel.ChangePanel(panelData[4], playerNames[panelData[4]], playerScores[panelData[4]], submitted[panelData[4]]);
            panel = panelList[rearBottomPanel].GetComponent<ScrollUDSelectPanel>();
            panel.ChangePanel(panelData[2], playerNames[panelData[2]], playerScores[panelData[2]], submitted[panelData[2]]);
            lastRearPanelNo = rearPanelNo;
        }
    }

    /// <summary>
    /// These arrays are sized in BuildPanels, so this must not be called before it. playerNo must
    /// be within that size.
    /// </summary>
    public void ReportNewScore(int playerNo, int newScore, bool sub)
    {
        submitted[playerNo] = sub;
        playerScores[playerNo] = newScore;
    }
}
