/*
 * Shows one player's name and picture and lets the user accept or reject it. Start finds the
 * scene's KeepPlayerInfo and calls PassPicAndName. SetUpNameAndPic puts a name into a UI Text and
 * a texture onto a renderer. Accepting hands saving to KeepPlayerInfo. Rejecting runs the first
 * option of the scene's SceneNavigation.
 */
using UnityEngine;
using AssemblyCSharp;
using UnityEngine.UI;

public class AcceptPlayerPic : MonoBehaviour {

  public GameObject playerName;

  public GameObject playerPic;

  public Font cFont;

  private AssemblyCSharp.KeepPlayerInfo keepPlayer;
  
  // Use this for initialization
  void Start () {
		keepPlayer = (AssemblyCSharp.KeepPlayerInfo)FindObjectOfType(typeof(AssemblyCSharp.KeepPlayerInfo));
    if (AssemblyCSharp.Prefs.GetLanguageValue() == "Czechia" || AssemblyCSharp.Prefs.GetLanguageValue() == "Polish" || AssemblyCSharp.Prefs.GetLanguageValue() == "Slovakia")
    {
    }
    keepPlayer.PassPicAndName();
	}

  public void SetUpNameAndPic(string name, Texture2D pic)
  {
    playerName.GetComponent<Text>().text = name;
    // Reading Renderer.material gives this renderer its own material instance, so the texture
    // change does not touch other objects that share the material.
    playerPic.GetComponent<Renderer>().material.mainTexture = pic;
  }

  public void AcceptPic()
  {
    keepPlayer.SavePicToPlayers();
  }

  public void RejectPic()
  {
    var keepPlayerInfo = (AssemblyCSharp.SceneNavigation)FindObjectOfType(typeof(AssemblyCSharp.SceneNavigation));
    keepPlayerInfo.OptionOne();
  }
}
