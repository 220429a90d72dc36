/*
 * Scrolls a song title as an endless marquee. Two Text copies of the same string sit end to end
 * and move left at 250 units per second. When the front copy has moved a full width past its
 * start, it jumps behind the other one. Update does nothing until SetUpText has measured the text
 * and set textSet.
 */
using UnityEngine;
using UnityEngine.UI;

public class SongNameScroll : MonoBehaviour
{
    bool textSet;
    float moveSpeed = 250;
    float startPos, textLengthToScroll;
    RectTransform rectTransform, rectTransformB;
    Text textCompA, textCompB;
    public GameObject textA, textB;
    bool textAInFront;
    void Update()
    {
        if (textSet)
        {
            Vector3 pos = rectTransform.localPosition;
            pos.x -= Time.deltaTime * moveSpeed;
            rectTransform.localPosition = pos;
            pos = rectTransformB.localPosition;
            pos.x -= Time.deltaTime * moveSpeed;
            rectTransformB.localPosition = pos;
            if (textAInFront)
            {
                if (rectTransform.localPosition.x < textLengthToScroll)
                {
                    pos = rectTransformB.localPosition;
                    // A is placed one text width behind B. A's width serves for both because both
                    // copies hold the same string.
                    pos.x += rectTransform.rect.width;
                    rectTransform.localPosition = pos;
                    textAInFront = false;
                }
            }
            else
            {
                if (rectTransformB.localPosition.x < textLengthToScroll)
                {
                    pos = rectTransform.localPosition;
                    pos.x += rectTransform.rect.width;
                    rectTransformB.localPosition = pos;
                    textAInFront = true;
                }
            }
        }
    }
    public void SetUpText(string songNameArtist)
    {
        rectTransform = textA.GetComponent<RectTransform>();
        rectTransformB = textB.GetComponent<RectTransform>();
        textCompA = textA.GetComponent<Text>();
        textCompB = textB.GetComponent<Text>();
        textCompA.text = songNameArtist;
        textCompB.text = songNameArtist;
        // Forces the fitters to resize now, so rect.width below is already the text's width.
        textA.GetComponent<ContentSizeFitter>().SetLayoutHorizontal();
        textB.GetComponent<ContentSizeFitter>().SetLayoutHorizontal();

        startPos = rectTransform.localPosition.x;
        Debug.Log("rect"+rectTransform.rect.width);
        // With startPos 0 and width 600, the limit is -600: a copy jumps back once it has moved a
        // full width left of its start.
        textLengthToScroll = -(startPos + rectTransform.rect.width);
        Debug.Log(textLengthToScroll);
        Vector3 pos = rectTransformB.localPosition;
        // B starts right where A ends.
        pos.x = rectTransform.rect.width+startPos;
        rectTransformB.localPosition = pos;
        textAInFront = true;
        textSet = true;
    }
}
