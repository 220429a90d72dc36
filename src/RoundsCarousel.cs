/*
 * Runs a six-panel carousel that picks a round count from 2 to 24 in steps of 2, wrapping at both
 * ends. BuildsPanels fills panelData with values around the current count and hands each one to
 * its RoundsPanel. Every frame, and after a touch, CheckForPanelSwitch compares the base class's
 * rearPanelNo with the last value seen. When they differ, it shifts panelData one step and
 * rewrites only the rear top and rear bottom panels, so the visible ones never change text.
 */
using UnityEngine;

public class RoundsCarousel : ImprovedCarousel
{
    int[] panelData;
    /// <summary>
    /// Bounds and starting value for the round count. The step between panels is always 2.
    /// </summary>
    int lastRearPanelNo, roundsMin = 2, roundsMax = 24, roundsCurrent = 10;

    void Start()
    {
        // Detaching touchBlocker means it no longer follows this carousel's transform.
        touchBlocker.transform.parent = null;
    }

    public void BuildsPanels(int currentRounds, string roundsText)
    {
        roundsCurrent = currentRounds;
        BuildPanelsNow(6,0);
        panelData = new int[6];
        // Panels 0 to 3 show current, +2, +4 and +6, wrapping past the max. With current 22, panel
        // 2 gives 26, which becomes 2 + (26 - 26) = 2, and panel 3 gives 4.
        for (int i = 0; i < 4; i++)
        {
            if (roundsCurrent + (i*2) <= roundsMax)
            {
                    panelData[i] = roundsCurrent + (i*2);
            }
            else
            {
                panelData[i] = roundsMin + (roundsCurrent + (i * 2) - (roundsMax+2));
            }

        }
        // Panels 4 and 5 sit above the current one and show -4 and -2. Below the min they wrap to
        // the top: with current 4, panel 4 shows 24.
        if (currentRounds - 4 < roundsMin)
        {
            panelData[4] = roundsMax + 2 + (currentRounds - 4 - roundsMin);
        }
        else
        {
            panelData[4] = currentRounds - 4;
        }
        if (currentRounds - 2 < roundsMin)
        {
            // Only a current of 2 (or 3) reaches this branch, so wrapping to the max is enough
            // here.
            panelData[5] = roundsMax;
        }
        else
        {
            panelData[5] = currentRounds-2;
        }
        for (int i = 0; i < 6; i++)
        {
            panelList[i].GetComponent<RoundsPanel>().SetUpPanel(panelData[i], roundsText);
        }
        // CheckForPanelSwitch stays quiet until the base's rearPanelNo differs from this starting
        // value.
        lastRearPanelNo = 3;

    }
    public void TouchedScreen(Vector2 pos)
    {
        ScrollBarMoved(1-pos.y);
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
            // Panels are numbered 0 to 5, so a jump of ±5 is a single step across the wrap point,
            // for example from 5 to 0.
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
            // Rebuilds the two rear values from their neighbours, wrapping 26 to 2 and 0 to 24, so
            // the ring stays continuous.
            panelData[2] = panelData[1]+2;
            if (panelData[2] > roundsMax) { panelData[2] = roundsMin; }
            panelData[4] = panelData[5]-2;
            if (panelData[4] < roundsMin) { panelData[4] = roundsMax; }
            panelList[rearTopPanel].GetComponent<RoundsPanel>().ChangePanel(panelData[4]);
            panelList[rearBottomPanel].GetComponent<RoundsPanel>().ChangePanel(panelData[2]);
            lastRearPanelNo = rearPanelNo;
        }

        
    }
}
