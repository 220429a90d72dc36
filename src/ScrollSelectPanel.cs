/*
 * Drives one panel on the player selection cylinder. It shows a name and headshot, or hides
 * everything when the name is null. ObjectMoved dims and layers the panel by depth. OnTouch
 * reports the panel number to SelectPlayerScene.
 */
using UnityEngine;

public class ScrollSelectPanel : MonoBehaviour
{
    int panelNo;
    public Font cFont;
    public Material cFontMat;
    public GameObject star,nameText,nameBanner,playerImage;
    
    public void SetUpPanel(int panelNumber, string playerName, string playerIm)
    {
        panelNo = panelNumber;
        // A null name marks an empty panel. Its collider is disabled as well, so it cannot be
        // touched.
        if (playerName == null)
        {
            this.GetComponent<BoxCollider>().enabled = false;
            star.SetActive(false);
            nameText.SetActive(false);
            nameBanner.SetActive(false);
            playerImage.SetActive(false);
        }
        else
        {
            if (AssemblyCSharp.Prefs.GetLanguageValue() == "Czechia" | AssemblyCSharp.Prefs.GetLanguageValue() == "Polish" | AssemblyCSharp.Prefs.GetLanguageValue() == "Slovakia")
            {

            }

            nameText.GetComponent<TextMesh>().text = playerName;

            // Names shorter than 12 characters get a larger size. Longer names keep the prefab's
            // size.
            if(playerName.Length < 12)
            {
                nameText.GetComponent<TextMesh>().characterSize = 0.006f;
            }
            // Raw ARGB32 load, the format the picture is written in: the file must be exactly
            // 1024*1024*4 bytes.
            string path = AssemblyCSharp.FileHelpers.GetT2DImagePath(playerIm);
            byte[] fileData = System.IO.File.ReadAllBytes(path);
            Texture2D tex = new Texture2D(1024, 1024, TextureFormat.ARGB32, false);
            tex.LoadRawTextureData(fileData);
            tex.Apply();
            playerImage.GetComponent<Renderer>().material.mainTexture = tex;
        }
        ObjectMoved();
    }

    public void ObjectMoved()
    {
        // Resets the facing to 180 degrees about Y, whatever rotation the panel has on the
        // cylinder.
        this.transform.eulerAngles = new Vector3(0, 180f, 0f);
        // Brightness falls linearly with depth: 1 at z = 70.2, about 0.5 at z = 116.7, and about 0
        // at z = 163.1. It is applied to RGB with alpha kept at 1, so far panels darken instead of
        // fading.
        float alpha = 1 - ((this.transform.position.z-70.2f)*0.01076f);
        // At z = 100 this gives 10050. Image, star, banner and name text then draw in that order,
        // so the name sits on top of its banner.
        int intA2000 = Mathf.RoundToInt(150 - this.transform.position.z + 10000);
       
        star.GetComponent<Renderer>().material.color = new Color(alpha, alpha, alpha, 1);
        playerImage.GetComponent<Renderer>().material.color = new Color(alpha, alpha, alpha, 1);
        nameText.GetComponent<Renderer>().material.color = new Color(alpha, alpha, alpha, 1);
        nameBanner.GetComponent<Renderer>().material.color = new Color(alpha, alpha, alpha, 1);

        star.GetComponent<Renderer>().material.renderQueue = intA2000-1;
        playerImage.GetComponent<Renderer>().material.renderQueue = intA2000-2;
        nameText.GetComponent<Renderer>().material.renderQueue = intA2000+1;
        nameBanner.GetComponent<Renderer>().material.renderQueue = intA2000;
        

    }
    public void OnTouch()
    {
        AssemblyCSharp.SelectPlayerScene selectPlayerScene = (AssemblyCSharp.SelectPlayerScene)FindObjectOfType(typeof(AssemblyCSharp.SelectPlayerScene));
        // Outside a scene with a SelectPlayerScene, a touch does nothing.
        if (selectPlayerScene != null)
        {
            selectPlayerScene.PanelSelected(panelNo);
        }
    }
}
