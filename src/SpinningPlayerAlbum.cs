/*
 * Flips an object between a player image and album art. InvokeRepeating calls Spin first after
 * spinRepeatRate minus 0.5 seconds and then every spinRepeatRate seconds. Each Spin starts a half
 * turn toward 0 or 180 degrees, alternating. Update turns the object at 400 degrees per second,
 * swaps which child is shown once 90 degrees are passed, and snaps to the target at 180.
 * TurnOnNoAlbumArt shows two notes that Update then pulses every frame.
 */
using UnityEngine;

public class SpinningPlayerAlbum : MonoBehaviour
{
    bool spinning, switchedObjects, noArt, shrink;
    float targetYAngle, currentYAngle;
    float degreesTurned;
    public float spinRepeatRate;
    public GameObject playerImage, albumArt, note1, note2;
    
    void Start()
    {
        albumArt.SetActive(false);
        targetYAngle = 0;
        // With a rate of 5, spins start at 4.5 s, 9.5 s and so on. Each half turn takes 180 / 400
        // = 0.45 s.
        InvokeRepeating("Spin", spinRepeatRate-0.5f, spinRepeatRate);
    }

    public void TurnOnNoAlbumArt()
    {
        note1.SetActive(true);
        note2.SetActive(true);
        noArt = true;
    }
    void Update()
    {
        if (spinning)
        {
            currentYAngle += Time.deltaTime * 400f;
            degreesTurned += Time.deltaTime * 400f;
            if (!switchedObjects)
            {
                // At 90 degrees the object is edge-on, which hides the swap. A target of 0 means
                // turning back to the player image.
                if (degreesTurned >= 90)
                {
                    if (targetYAngle == 0)
                    {
                        albumArt.SetActive(false);
                        playerImage.SetActive(true);
                    }
                    else
                    {
                        albumArt.SetActive(true);
                        playerImage.SetActive(false);
                    }
                }
            }
            if (degreesTurned >= 180)
            {
                // Snapping to the target removes the overshoot of the last frame's step.
                this.transform.eulerAngles = new Vector3(0, targetYAngle, 0);
                spinning = false;
            }
            else
            {
                this.transform.eulerAngles = new Vector3(0, currentYAngle, 0);
            }
        }
        if (noArt)
        {
            AnimateNotes();
        }
    }

    void Spin()
    {
        if (targetYAngle == 0)
        {
            targetYAngle = 180f;
            currentYAngle = 0;
        }
        else
        {
            targetYAngle = 0;
            // The way back runs from 180 to 360, which ends facing the same way as 0, so the
            // object always turns in one direction.
            currentYAngle = 180f;
        }
        degreesTurned = 0;
        switchedObjects = false;
        spinning = true;
    }
    /// <summary>
    /// The two notes pulse in opposite phase at 1 unit per second. When the growing note passes
    /// 0.8, it is set to 0.8, the other is set to 0.5, and the direction flips. y copies x, so each
    /// note scales evenly.
    /// </summary>
    void AnimateNotes()
    {
        Vector3 note1Scale = note1.transform.localScale;
        Vector3 note2Scale = note2.transform.localScale;
        if (shrink)
        {
            note1Scale.x -= Time.deltaTime * 1f;
            note2Scale.x += Time.deltaTime * 1f;
            if (note2Scale.x > 0.8f)
            {
                note1Scale.x = 0.5f;
                note2Scale.x = 0.8f;
                shrink = false;
            }
        }
        else
        {
            note1Scale.x += Time.deltaTime * 1f;
            note2Scale.x -= Time.deltaTime * 1f;
            if (note1Scale.x > 0.8f)
            {
                note2Scale.x = 0.5f;
                note1Scale.x = 0.8f;
                shrink = true;
            }
        }
        note1Scale.y = note1Scale.x;
        note2Scale.y = note2Scale.x;
        note1.transform.localScale = note1Scale;
        note2.transform.localScale = note2Scale;
    }
    
}
