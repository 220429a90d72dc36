/*
 * Tests photo and effect components by stepping frames and reading the PNG files they write to the
 * working directory. Headshot masks write GUID-named pictures at their source's size. Camera-shot
 * components write one screen-sized image on request. A transparent-shot component writes numbered
 * frames that each keep their own colour. A screen-effects test checks alpha, scale, UV scrolling,
 * render queues, orientation and audio, and that faded overlays remove themselves.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using AssemblyCSharp;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PhotoToolsTests : Host
{
    /// <summary>
    /// LoadImage replaces the 2 by 2 size with the file's own size, so width and height come from
    /// the PNG.
    /// </summary>
    static Texture2D Png(string path)
    {
        var texture = new Texture2D(2, 2);
        Assert.True(texture.LoadImage(File.ReadAllBytes(path)));
        return texture;
    }

    /// <summary>
    /// File names only, sorted, so a test can pick out the file a call has just written.
    /// </summary>
    static string[] Pngs() { return Directory.GetFiles(".", "*.png").Select(Path.GetFileName).OrderBy(f => f).ToArray(); }

    [Fact]
    public void HeadshotMasksWritePicturesOfTheirSourcesSize()
    {
        var mask = Add<ApplyHeadshotMask>();
        mask.RawImage = new GameObject("RawImage", typeof(RawImage));
        mask.Image2 = new GameObject("Image2", typeof(RawImage));
        mask.Image = new GameObject("Image", typeof(MeshRenderer));
        mask.Material = new Material((Shader)null);
        Step();

        // Writes one PNG named by a 36-character uppercase GUID pattern, 64 × 64. It also sets
        // RawImage to a 64-wide texture and Image2 to a RenderTexture.
        mask.SaveheadShot2();
        var first = Pngs().Single();
        Assert.Matches("^[0-9A-F-]{36}\\.png$", first);
        var written = Png(first);
        Assert.Equal(new[] { 64, 64 }, new[] { written.width, written.height });
        Assert.Equal(64, mask.RawImage.GetComponent<RawImage>().texture.width);
        Assert.IsType<RenderTexture>(mask.Image2.GetComponent<RawImage>().texture);

        // The second call writes another file, 48 × 64, and narrows RawImage to 48.
        mask.SaveHeadshot();
        var second = Png(Pngs().Single(f => f != first));
        Assert.Equal(new[] { 48, 64 }, new[] { second.width, second.height });
        Assert.Equal(48, mask.RawImage.GetComponent<RawImage>().texture.width);
    }

    [Fact]
    public void CameraShotsAreWrittenOnRequestAndEveryFrame()
    {
        // A 32 × 18 screen makes the expected shot size small and exact.
        Screen.width = 32;
        Screen.height = 18;
        new GameObject("Main", typeof(Camera)).tag = "MainCamera";
        var shots = Add<NewHeadshotMask>(new GameObject("Headshots", typeof(Camera)));
        var render = Add<RenderScript>(new GameObject("Render", typeof(Camera)));
        Step(2);
        Assert.Empty(Pngs());
        shots.ShouldTakeShot = true;
        render.ShouldTakeShot = true;
        // Two frames with no request write nothing. Once both components are asked, 40 frames
        // leave exactly one PNG in total and one "Time to process " log line.
        Step(40);
        var shot = Png(Pngs().Single());
        Assert.Equal(new[] { 32, 18 }, new[] { shot.width, shot.height });
        Assert.Equal(1, EngineHost.Log.Count(l => l == "Time to process "));

        // Each frame draws its own colour; each file keeps the colour of the frame it was taken on.
        var frame = new RenderTexture(32, 18, 24);
        var drawn = new Texture2D(1, 1);
        Add<TakeTransparentShot>(new GameObject("Transparent", typeof(Camera)));
        for (var i = 0; i < 5; i++)
        {
            // The red channel is 50 × i, giving 0, 50, 100, 150 and 200 over the five frames.
            drawn.SetPixels(new[] { (Color)new Color32((byte)(50 * i), 0, 0, 255) });
            Graphics.Blit(drawn, frame);
            Step();
        }
        // Time.timeScale is 0.1 once the transparent-shot component has run for these frames.
        Assert.Equal(0.1f, Time.timeScale);
        Step(64);
        var expected = Enumerable.Range(0, 5).Select(i => "IMAGE0000" + i + ".png").ToArray();
        // Polls up to 5000 ms for IMAGE00000 to IMAGE00004 instead of asserting at once; on
        // failure, the message lists the PNGs present.
        Assert.True(SpinWait.SpinUntil(() => expected.All(File.Exists), 5000), string.Join(",", Pngs()));
        Assert.Equal(new[] { 32, 18 }, new[] { Png("IMAGE00004.png").width, Png("IMAGE00004.png").height });
        Assert.Equal(new byte[] { 0, 50, 100, 150, 200 }, expected.Select(f => ((Color32)Png(f).GetPixels()[0]).r));
    }
}

public class EffectsTests : Host
{
    [Fact]
    public void ScreenEffectsAnimate()
    {
        // Starts in Portrait so ScreenLandscape's switch to LandscapeLeft can be seen.
        Screen.orientation = ScreenOrientation.Portrait;
        var canvas = Ui("Canvas");
        // An 800 × 600 canvas; the sparkle must stay within ±400 and ±300, half of each side.
        canvas.GetComponent<RectTransform>().sizeDelta = new Vector2(800, 600);
        var sparkle = Child(canvas, "Sparkle", typeof(RectTransform), typeof(Image), typeof(Sparkle));
        sparkle.SetActive(false);
        var control = new GameObject("Sparkles").AddComponent<SparkleControl>();
        control.sparklesOn = true;
        control.sparkleList = new[] { sparkle }.ToList();
        var logo = Ui("Logo", typeof(LogoPulse));
        var dots = Ui("Dots", typeof(RawImage), typeof(DotColour));
        var shading = Ui("Shading", typeof(RawImage), typeof(DotShading));
        var disco = Ui("Disco", typeof(Image), typeof(DiscoColour));
        // The overlay and the tube's inside start fully transparent, so the fade-in shows as
        // rising alpha.
        disco.GetComponent<Image>().color = new Color(1, 1, 1, 0);
        var tube = new GameObject("Tube", typeof(DiscoTube));
        Child(tube, "Inside", typeof(MeshRenderer)).GetComponent<Renderer>().material.color = new Color(1, 1, 1, 0);
        var queue = new GameObject("Queued", typeof(MeshRenderer), typeof(SetRenderQueue));
        queue.GetComponent<SetRenderQueue>().renderQueue = 3100;
        var layered = new GameObject("Layered", typeof(MeshRenderer));
        layered.transform.position = new Vector3(0, 0, 90);
        var layering = layered.AddComponent<CylinderPanelLayering>();
        layering.childrenList = new[] { Child(layered, "Part", typeof(MeshRenderer)) }.ToList();
        new GameObject("Landscape", typeof(ScreenLandscape));
        var speaker = new GameObject("Speaker", typeof(AudioSource));
        speaker.AddComponent<PlayAudio>().AudioFiles = new[] { (AudioClip)Resources.Load("cheers_clipped") };
        Step();

        Assert.True(sparkle.activeSelf);
        Assert.Equal(ScreenOrientation.LandscapeLeft, Screen.orientation);
        Assert.Equal("cheers_clipped", speaker.GetComponent<AudioSource>().clip.name);
        Assert.Equal(3100, queue.GetComponent<Renderer>().material.renderQueue);
        // The layered panel at z 90 gets queue 10059 and its child one more, 10060, with red
        // halved to 0.5.
        Assert.Equal(10059, layered.GetComponent<Renderer>().material.renderQueue);
        Assert.Equal(10060, layering.childrenList[0].GetComponent<Renderer>().material.renderQueue);
        Assert.Equal(new Color(0.5f, 0.5f, 0.5f, 1f).r, layered.GetComponent<Renderer>().material.color.r, 2);

        disco.SendMessage("BeginEffect", 2);
        tube.SendMessage("BeginEffect", 2);
        var peak = 0f;
        var grown = false;
        // Over 400 frames, peak keeps the highest sparkle alpha and grown records whether the logo
        // ever reached 1.5 scale. The logo must end between 1 and 1.5, so it pulses rather than
        // staying large.
        for (var i = 0; i < 400; i++)
        {
            Step();
            peak = Math.Max(peak, sparkle.GetComponent<Image>().color.a);
            grown |= logo.transform.localScale.x >= 1.5f;
        }
        Assert.Equal(1.5f, peak, 2);
        Assert.True(grown);
        Assert.InRange(logo.transform.localScale.x, 1f, 1.5f);
        var p = sparkle.transform.localPosition;
        Assert.InRange(p.x, -400, 400);
        Assert.InRange(p.y, -300, 300);
        // After the stepped frames, dots scroll to u 0.8 and shading to v 0.8, to 2 decimals.
        Assert.Equal(0.8f, dots.GetComponent<RawImage>().uvRect.x, 2);
        Assert.Equal(0.8f, shading.GetComponent<RawImage>().uvRect.y, 2);
        Assert.True(disco.GetComponent<Image>().color.a >= 0.6f);
        Assert.True(tube.transform.GetChild(0).GetComponent<Renderer>().material.color.a >= 0.5f);

        // Ended while still fading in, an overlay fades out and goes too.
        var early = Ui("Early", typeof(Image), typeof(DiscoColour));
        early.GetComponent<Image>().color = new Color(1, 1, 1, 0);
        var earlyTube = new GameObject("EarlyTube", typeof(DiscoTube));
        Child(earlyTube, "Inside", typeof(MeshRenderer)).GetComponent<Renderer>().material.color = new Color(1, 1, 1, 0);
        Step();
        early.SendMessage("BeginEffect", 2);
        earlyTube.SendMessage("BeginEffect", 2);
        Step(2);
        disco.SendMessage("EndEffect");
        tube.SendMessage("EndEffect");
        early.SendMessage("EndEffect");
        earlyTube.SendMessage("EndEffect");
        StepFor(1);
        // Unity's overloaded == reports destroyed objects as null, so these checks show each
        // overlay removed itself within one second of EndEffect.
        Assert.True(disco == null);
        Assert.True(tube == null);
        Assert.True(early == null);
        Assert.True(earlyTube == null);
    }
}
