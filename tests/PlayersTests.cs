/*
 * Tests cover choosing players, editing a name through the touch keyboard, and taking, rejecting
 * and accepting a headshot. OpenChoosePlayers builds the chooser scene by hand, and
 * EditFromChoosePlayers and OpenEdit chain from it into the name editor. The picture test
 * continues through the capture and accept scenes. Saved reads the players repository, so every
 * check sees what a toggle, edit or picture actually stored.
 */
using System.IO;
using System.Linq;
using AssemblyCSharp;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PlayersTests : Host
{
    ChoosePlayersScene _choose;
    ChoosePlayerScroll _scroll;

    /// <summary>
    /// The choose-players screen: a panel prefab with its name and star, the scroll, the scene
    /// with its buttons' texts.
    /// </summary>
    void OpenChoosePlayers()
    {
        Navigation(MasterState.Menu, MasterState.ChooseRounds, MasterState.EditPlayerName);
        var prefab = Ui("PlayerPanel");
        prefab.AddComponent<AddRemovePlayer>();
        prefab.GetComponent<AddRemovePlayer>().nameText = Child(prefab, "Name", typeof(RectTransform), typeof(Text));
        prefab.GetComponent<AddRemovePlayer>().addedStar = Child(prefab, "Star", typeof(RectTransform), typeof(Image));
        EngineHost.MarkPrefab(prefab);
        _scroll = Ui("Scroll").AddComponent<ChoosePlayerScroll>();
        _scroll.panelPrefab = prefab;
        _scroll.starOn = new Sprite { name = "on" };
        _scroll.starOff = new Sprite { name = "off" };
        _choose = Add<ChoosePlayersScene>();
        _choose.contButton = new GameObject("Continue", typeof(Button)).GetComponent<Button>();
        _choose.contText = new GameObject("ContinueText", typeof(Text)).GetComponent<Text>();
        _choose.backText = new GameObject("BackText", typeof(Text)).GetComponent<Text>();
        Step();
    }

    /// <summary>
    /// Panels come back in hierarchy order, which the position check shows runs top to bottom.
    /// </summary>
    AddRemovePlayer[] Panels() { return _scroll.GetComponentsInChildren<AddRemovePlayer>(); }

    static Player[] Saved() { return new RepositoryService<Players>().Get().AllPlayers.ToArray(); }

    [Fact]
    public void ChoosingPlayersSavesTheSelectionAndGuardsContinue()
    {
        StartMaster();
        OpenChoosePlayers();
        var panels = Panels();
        // Six panels are stacked 130 units apart, from y 360 down to -290, and all start selected.
        Assert.Equal(new float[] { 360, 230, 100, -30, -160, -290 }, panels.Select(p => p.transform.localPosition.y));
        Assert.Equal(English.PlayerThree, panels[2].nameText.GetComponent<Text>().text);
        Assert.All(panels, p => Assert.Equal("on", p.addedStar.GetComponent<Image>().sprite.name));
        Assert.Equal(English.ContinueButton, _choose.contText.text);
        Assert.Equal(English.BackButton, _choose.backText.text);

        // Each toggle is saved at once. With panels 0 to 3 off, two players remain and Continue is
        // enabled. Turning panel 4 off leaves one player and disables Continue, so at least two
        // players are needed.
        panels[0].ToggleAddPlayer();
        Assert.False(Saved()[0].IsSelected);
        Assert.Equal("off", panels[0].addedStar.GetComponent<Image>().sprite.name);
        for (var i = 1; i < 4; i++) panels[i].ToggleAddPlayer();
        Assert.True(_choose.contButton.interactable);
        panels[4].ToggleAddPlayer();
        Assert.False(_choose.contButton.interactable);
        panels[4].ToggleAddPlayer();
        Assert.True(_choose.contButton.interactable);
        // Only players 5 and 6 remain selected in storage.
        Assert.Equal(new[] { false, false, false, false, true, true }, Saved().Select(p => p.IsSelected));
    }

    /// <summary>
    /// Job 7 up to the edit: the chosen index rides over the load on the scene's object.
    /// </summary>
    void EditFromChoosePlayers(int index)
    {
        StartMaster();
        OpenChoosePlayers();
        // The edit request takes effect on the next Step, which loads EditPlayerNames while the
        // chooser object survives.
        Panels()[index].EditPlayer();
        Step();
        Assert.Equal("EditPlayerNames", Scene);
        Assert.True(_choose != null);
        Assert.Equal(index, _choose.playerToEdit);
    }

    /// <summary>
    /// Builds the name editor on top of the surviving chooser. The tests below show that cancelling
    /// leads back to ChooseGamePlayers and finishing leads on to EditPlayerPics.
    /// </summary>
    EditPlayerScene OpenEdit(int index)
    {
        EditFromChoosePlayers(index);
        Navigation(MasterState.ChoosePlayers, MasterState.EditPlayerPic);
        var edit = Add<EditPlayerScene>();
        edit.textName = new GameObject("Name", typeof(Text));
        Step();
        return edit;
    }

    [Fact]
    public void EditingANameSavesItInCapitalsForThatPlayerOnly()
    {
        // Opening the editor shows the current name and destroys the chooser object that carried
        // the index.
        var edit = OpenEdit(2);
        Assert.Equal(English.PlayerThree, edit.textName.GetComponent<Text>().text);
        Assert.True(_choose == null);
        // The keyboard opens only after about a second, prefilled with the current name.
        StepFor(1.1f);
        var keyboard = TouchScreenKeyboard.lastOpened;
        Assert.Equal(English.PlayerThree, keyboard.text);

        // A finished entry is saved in capitals and cut to 15 characters, so "maria callas
        // forever" becomes "MARIA CALLAS FO". Only player index 2 changes.
        keyboard.text = "maria callas forever";
        keyboard.done = true;
        Step(2);
        Assert.Equal("EditPlayerPics", Scene);
        Assert.Equal(new[] { English.PlayerOne, English.PlayerTwo, "MARIA CALLAS FO", English.PlayerFour, English.PlayerFive, English.PlayerSix },
            Saved().Select(p => p.Name));
    }

    [Fact]
    public void CancellingTheKeyboardSavesNothing()
    {
        // A cancelled keyboard returns to the chooser and keeps the stored name.
        OpenEdit(1);
        StepFor(1.1f);
        TouchScreenKeyboard.lastOpened.text = "nobody";
        TouchScreenKeyboard.lastOpened.wasCanceled = true;
        Step(2);
        Assert.Equal("ChooseGamePlayers", Scene);
        Assert.Equal(English.PlayerTwo, Saved()[1].Name);
    }

    [Fact]
    public void APictureIsTakenFromTheMiddleOfTheFeedAndSavedForThePlayer()
    {
        var edit = OpenEdit(3);
        // SaveNameAndCont moves on to the picture scene without the keyboard.
        edit.SaveNameAndCont();
        Step();
        Assert.Equal("EditPlayerPics", Scene);

        Navigation(MasterState.AcceptPlayerPic);
        var keep = Add<KeepPlayerInfo>();
        // The feed starts square at 800 by 800. Once the camera texture appears on the second
        // step, it is resized to 800 by 450 to match the 1280 by 720 camera.
        var feed = Ui("Feed", typeof(RawImage));
        feed.GetComponent<RectTransform>().sizeDelta = new Vector2(800, 800);
        var capture = Add<CaptureCameraFeedPlayerPics>(feed);
        capture.keepPlayerObject = keep.gameObject;
        Step();
        Assert.Null(feed.GetComponent<RawImage>().texture);
        Step();
        var camera = (WebCamTexture)feed.GetComponent<RawImage>().texture;
        Assert.Equal(new Vector2(800, 450), (Vector2)feed.GetComponent<RectTransform>().sizeDelta);

        Color32 side = new Color32(255, 0, 0, 255), middle = new Color32(10, 200, 30, 255);
        // Columns 0 to 255 and 1024 to 1279 are red and the middle 768 columns green. The saved
        // picture holding only green shows it is cut from the frame's centre.
        camera.SetPixels32(Enumerable.Range(0, 1280 * 720).Select(i => i % 1280 < 256 || i % 1280 >= 1024 ? side : middle).ToArray());
        // SaveheadShot leaves the index and picture on KeepPlayerInfo, which survives into
        // AcceptPlayerPic.
        capture.SaveheadShot();
        Step();
        Assert.Equal("AcceptPlayerPic", Scene);
        Assert.Equal(3, keep.playerNoToEdit);
        Assert.All(keep.playerPic.GetPixels(), p => Assert.Equal((Color)middle, p));

        Navigation(MasterState.EditPlayerPic, MasterState.ChoosePlayers);
        var accept = Add<AcceptPlayerPic>();
        accept.playerName = new GameObject("Name", typeof(Text));
        accept.playerPic = new GameObject("Pic", typeof(MeshRenderer));
        Step();
        Assert.Equal(English.PlayerFour, accept.playerName.GetComponent<Text>().text);
        Assert.Same(keep.playerPic, accept.playerPic.GetComponent<Renderer>().material.mainTexture);

        // Rejecting returns to the picture scene and keeps the stored HeadshotPhoto as PlayerPic.
        accept.RejectPic();
        Step();
        Assert.Equal("EditPlayerPics", Scene);
        Assert.Equal("PlayerPic", Saved()[3].HeadshotPhoto);
        // The first feed let the camera go, so the picture can be taken again.
        var retake = Add<CaptureCameraFeedPlayerPics>(Ui("Feed", typeof(RawImage)));
        Step(2);
        Assert.NotNull(retake.GetComponent<RawImage>().texture);

        Navigation(MasterState.EditPlayerPic, MasterState.ChoosePlayers);
        accept = Add<AcceptPlayerPic>();
        accept.playerName = new GameObject("Name", typeof(Text));
        accept.playerPic = new GameObject("Pic", typeof(MeshRenderer));
        Step();
        // Accepting stores a new id. The file named by that id in capitals plus .t2D is 4194304
        // bytes, and the keeper and edit scene are gone after returning.
        accept.AcceptPic();
        Step();
        Assert.Equal("ChooseGamePlayers", Scene);
        var guid = Saved()[3].HeadshotPhoto;
        Assert.Equal(4194304, new FileInfo(guid.ToUpper() + ".t2D").Length);
        Assert.True(keep == null);
        Assert.Null(GameObject.FindObjectOfType(typeof(EditPlayerScene)));
    }
}
