/*
 * Each test builds the example's scene and feeds it the same text commands the host reads from
 * standard input. It then checks what the scripts left on named objects: materials, image colours,
 * active flags, transforms and text. Run captures what the engine prints, so a test can look for
 * lines such as "C4: plays". Every command runs at least one frame of 1/64 s and "wait" runs more,
 * so the timings below are counted in frames. Touches reach only objects active in the hierarchy,
 * so tests show the tutorial panel with an arrow before touching a sign.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Drives the example's scene with its own input commands and reads what the scripts did.</summary>
public class PianoTests
{
    static readonly Color32 White = new Color32(255, 255, 255, 255);
    static readonly Color32 Yellow = new Color32(255, 255, 0, 255);
    /// <summary>
    /// xUnit makes a new instance for each test, so each test starts from a freshly built scene;
    /// the constructor's Engine.Clear drops the previous test's objects from the engine's static
    /// lists.
    /// </summary>
    readonly Scene scene = new Scene();

    /// <summary>
    /// Console output is swapped for a StringWriter while the commands run and put back in finally,
    /// so a failing command cannot leave the console redirected.
    /// </summary>
    string Run(params string[] lines)
    {
        var output = new StringWriter();
        var console = Console.Out;
        Console.SetOut(output);
        try
        {
            foreach (var line in lines)
            {
                scene.Command(line);
            }
        }
        finally
        {
            Console.SetOut(console);
        }
        return output.ToString();
    }

    T Get<T>(string name) => scene.objects[name].GetComponent<T>();

    bool Shown(string name) => scene.objects[name].activeSelf;

    /// <summary>
    /// A key top's material name is "Origin" when it is unlit and "Yellow" when it is marked as the
    /// next note of a song.
    /// </summary>
    string Lit(string key) => Get<MeshRenderer>(key + " top").material.name;

    Transform Piano => scene.objects["Piano"].transform;

    Color32 BarColour => Get<BarScript>("Bar").barMat.color;

    [Fact]
    public void AFingertipDipsAndSoundsAKey()
    {
        Assert.Contains("C4: plays", Run("touch RightIndex C4"));
        // The test expects the touched key's top to sit at local z -1 while the finger is on the
        // key and to return to 0 once the finger leaves.
        Assert.Equal(-1, scene.objects["C4 top"].transform.localPosition.z);
        Run("leave RightIndex C4");
        Assert.Equal(0, scene.objects["C4 top"].transform.localPosition.z);
    }

    [Fact]
    public void APlaySignGuidesASongToItsEnd()
    {
        // Signs are under TutorialPanel, which starts hidden, and Trigger ignores inactive
        // objects, so ArrowLeft must show the panel first.
        Run("touch RightIndex ArrowLeft", "touch RightIndex PlayInTheEnd");
        Assert.Equal(Yellow, Get<Image>("PlayInTheEnd").color);
        Assert.Equal("Yellow", Lit("D#4"));
        Run("touch RightIndex D#4", "leave RightIndex D#4");
        Assert.Equal("Origin", Lit("D#4"));
        Assert.Equal("Yellow", Lit("A#4"));
        // Skip(1) passes over D#4, already played above; each top's parent is its key, and the
        // key's name is the touch target.
        foreach (var top in Get<TutorialScript>("Piano").inTheEnd.Skip(1))
        {
            var key = top.transform.parent.gameObject.name;
            Run("touch RightIndex " + key, "leave RightIndex " + key);
        }
        Assert.False(Get<TutorialScript>("Piano").IsTutorialOn());
        Assert.Equal(White, Get<Image>("PlayInTheEnd").color);
        Assert.All(new[] { "D#4", "A#4", "F#4", "F4" }, key => Assert.Equal("Origin", Lit(key)));
        // Engine.Changed prints only real changes, so once the song has ended, touching D#4 must
        // not re-light any top.
        Assert.DoesNotContain("material", Run("touch RightIndex D#4"));
    }

    [Fact]
    public void OneHandPinchingTheBarCarriesThePiano()
    {
        Run("touch RightThumb Bar", "touch RightIndex Bar");
        Assert.Same(scene.objects["RightHand"].transform, Piano.parent);
        Assert.Equal(new Color32(160, 160, 160, 0), BarColour);
        Run("move RightHand 0.3 1.1 0.3");
        // The hand moves from x 0.2 to 0.3 and from y 1 to 1.1; the carried piano, starting at (0,
        // 1, 0.4), follows by the same amount to x 0.1 and y 1.1, checked to 4 decimals.
        Assert.Equal(0.1, Piano.position.x, 4);
        Assert.Equal(1.1, Piano.position.y, 4);
        // The thumb is at world x 0.3 after the hand's move, so this puts the index 0.05 away from
        // it, against 0.01 before, and the test expects the pinch to let go.
        Run("move RightIndex 0.35 1.1 0.3");
        Assert.Null(Piano.parent);
        Assert.Equal(new Color32(91, 91, 91, 0), BarColour);
    }

    [Fact]
    public void TwoHandsPinchingTheBarScaleThePiano()
    {
        Run("touch LeftThumb Bar", "touch LeftIndex Bar", "touch RightThumb Bar", "touch RightIndex Bar");
        Assert.Null(Piano.parent);
        Assert.Equal(new Color32(255, 255, 255, 0), BarColour);
        Run("move LeftHand -0.1 1 0.3");
        Assert.True(Piano.localScale.x < 0.015f);
        Assert.True(Piano.position.x < 0 && Piano.position.y > 1);
        var shrunk = Piano.localScale.x;
        Run("move LeftHand -0.4 1 0.3");
        Assert.True(Piano.localScale.x > shrunk);
    }

    [Fact]
    public void EitherArrowFlipsThePanelsAndTheKeyLabels()
    {
        Assert.Contains("HintCanvas: plays", Run("touch RightIndex ArrowLeft"));
        Assert.False(Shown("HintPanel"));
        Assert.True(Shown("TutorialPanel"));
        Assert.True(Get<SpriteRenderer>("C4 label").enabled && Get<SpriteRenderer>("C#4 label").enabled);
        Run("touch RightIndex ArrowRight");
        Assert.True(Shown("HintPanel"));
        Assert.False(Shown("TutorialPanel"));
        Assert.False(Get<SpriteRenderer>("C4 label").enabled || Get<SpriteRenderer>("C#4 label").enabled);
    }

    [Fact]
    public void TheClosePanelHidesTheCanvasAndTheMenuPanelBringsItBack()
    {
        Run("touch RightIndex ClickToClosePanel");
        Assert.False(Shown("HintCanvas") || Shown("ClickToClosePanel"));
        Assert.True(Shown("ClickToMenuPanel"));
        // "wait 0.5" runs 32 frames, so the menu panel is touched after the half-second lockout
        // checked in the tests below.
        Run("wait 0.5", "touch RightIndex ClickToMenuPanel");
        Assert.True(Shown("HintCanvas") && Shown("ClickToClosePanel"));
        Assert.False(Shown("ClickToMenuPanel"));
    }

    [Fact]
    public void TheHeadsetTextShowsTheActiveController()
    {
        Run("controller Hands");
        Assert.Equal("Hands", Get<Text>("HeadsetText").text);
    }

    [Fact]
    public void AWrongKeyDoesNotMoveASongOn()
    {
        Run("touch RightIndex ArrowLeft", "touch RightIndex PlayNumb", "touch RightIndex C4");
        Assert.Equal("Yellow", Lit("A4"));
        Assert.Same(scene.objects["A4"], Get<TutorialScript>("Piano").NextKey());
    }

    [Fact]
    public void ASignStopsItsSongOrReplacesAnother()
    {
        Run("touch RightIndex ArrowLeft", "touch RightIndex PlayInTheEnd", "touch RightIndex PlayNumb");
        Assert.Equal(White, Get<Image>("PlayInTheEnd").color);
        Assert.Equal("Origin", Lit("D#4"));
        Assert.Equal(Yellow, Get<Image>("PlayNumb").color);
        Assert.Equal("Yellow", Lit("A4"));
        Run("wait 0.5", "touch RightIndex PlayNumb");
        Assert.Equal(White, Get<Image>("PlayNumb").color);
        Assert.Equal("Origin", Lit("A4"));
        Assert.False(Get<TutorialScript>("Piano").IsTutorialOn());
    }

    [Fact]
    public void EachTouchableIgnoresASecondTouchWithinHalfASecond()
    {
        // "wait 0.4" rounds to 26 frames, so the repeated touches fall inside the lockout and
        // change nothing. The later "wait 0.1" adds 6 more frames, enough for ArrowLeft to act
        // again.
        Run("touch RightIndex ArrowLeft", "touch RightIndex PlayNumb", "wait 0.4", "touch RightIndex ArrowLeft", "touch RightIndex PlayNumb");
        Assert.True(Shown("TutorialPanel"));
        Assert.Equal(Yellow, Get<Image>("PlayNumb").color);
        Run("wait 0.1", "touch RightIndex ArrowLeft");
        Assert.False(Shown("TutorialPanel"));

        // The menu panel is touched in the frame after the close panel, well inside half a second,
        // so the canvas is expected to stay hidden.
        Run("touch RightIndex ClickToClosePanel", "touch RightIndex ClickToMenuPanel");
        Assert.False(Shown("HintCanvas"));
    }

    [Fact]
    public void ASignHiddenWithinItsLockoutIsTouchableOnceShownAgain()
    {
        // "wait 1" is 64 frames. PlayNumb was touched just before ArrowRight hid it, and the test
        // expects that lockout not to block the touch once the sign is shown again.
        Run("touch RightIndex ArrowLeft", "touch RightIndex PlayNumb", "touch RightIndex ArrowRight", "wait 1");
        Run("touch RightIndex ArrowLeft", "wait 0.5", "touch RightIndex PlayNumb");
        Assert.Equal(White, Get<Image>("PlayNumb").color);
    }

    [Fact]
    public void ScalingStopsAtItsBounds()
    {
        Run("touch LeftThumb Bar", "touch LeftIndex Bar", "touch RightThumb Bar", "touch RightIndex Bar");
        Run("move LeftHand 0.1 1 0.3", "wait 3");
        var smallest = Piano.localScale.x;
        // The lower bound allows the scale to pass 0.005 by at most 0.00015 in its last step; the
        // later "wait 1" checks that it then stays put.
        Assert.InRange(smallest, 0.005f - 0.00015f, 0.005f);
        Run("wait 1");
        Assert.Equal(smallest, Piano.localScale.x);
        Run("move LeftHand -1 1 0.3", "wait 3");
        var largest = Piano.localScale.x;
        // The upper bound likewise allows an overshoot above 0.03 of at most 0.0004.
        Assert.InRange(largest, 0.03f, 0.03f + 0.0004f);
        Run("wait 1");
        Assert.Equal(largest, Piano.localScale.x);
    }
}
