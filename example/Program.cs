// The host's part: builds the scene in code, as the engine would load it, runs its frames and feeds
// the hands' input, one command a line, from standard input.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

// The scene is built once, and each line of standard input is one command; the loop ends when
// ReadLine returns null at end of input.
var scene = new Scene();
string line;
while ((line = Console.ReadLine()) != null)
{
    scene.Command(line);
}

public class Scene
{
    /// <summary>
    /// These are the twelve note names in chromatic order, sharps included; crossed with octaves 4
    /// and 5 they name the 24 keys "C4" to "B5".
    /// </summary>
    static readonly string[] Notes = { "C", "C#", "D", "D#", "E", "F", "F#", "G", "G#", "A", "A#", "B" };
    /// <summary>
    /// Every object made by Make is stored here under its name, so commands and tests reach objects
    /// by name. A later object with the same name replaces the earlier entry.
    /// </summary>
    public readonly Dictionary<string, GameObject> objects = new Dictionary<string, GameObject>();

    /// <summary>Builds the scene, with nothing printed, then runs its first frame so every Start has run.</summary>
    public Scene()
    {
        // Clear empties the engine's lists and turns printing off, so nothing built here prints
        // until Engine.Frame at the end of the constructor.
        Engine.Clear();
        // This is the one material shared by every key top, and it is also the tutorial's
        // originMat.
        var origin = new Material { name = "Origin" };
        var piano = Make("Piano", null);
        piano.transform.position = new Vector3(0, 1, 0.4f);
        piano.transform.localScale = new Vector3(0.015f, 0.015f, 0.015f);
        piano.AddComponent<AudioSource>();
        var tutorial = piano.AddComponent<TutorialScript>();
        tutorial.originMat = origin;
        tutorial.yellowMat = new Material { name = "Yellow" };
        foreach (var octave in new[] { 4, 5 })
        {
            foreach (var note in Notes)
            {
                var key = Make(note + octave, piano, "key");
                key.AddComponent<BoxCollider>();
                key.AddComponent<AudioSource>();
                Make(key.name + " top", key).AddComponent<MeshRenderer>().material = origin;
                // The label's tag depends on the note: "C#" gives "keyText#" and "C" gives
                // "keyText". Every label starts with its sprite disabled.
                Make(key.name + " label", key, note.EndsWith("#") ? "keyText#" : "keyText").AddComponent<SpriteRenderer>().enabled = false;
            }
        }
        // Song turns each note name into that key's top object, in playing order; for example
        // "D#4" becomes objects["D#4 top"]. Every name must be one of the 24 keys made above.
        tutorial.inTheEnd = Song("D#4 A#4 F#4 F4 F4 F4 F4 F4 F#4 F4 D#4");
        tutorial.numb = Song("A4 G#4 F#4 C#5 A4 G#4 F#4 E4 A4 G#4 F#4 C#4");
        tutorial.myHeart = Song("E4 F#4 F#4 F#4 E4 F#4 F#4 E4 F#4 G#4 A4 G#4");

        var bar = Make("Bar", piano);
        bar.AddComponent<BoxCollider>();
        var barScript = bar.AddComponent<BarScript>();
        barScript.piano = piano;
        // Each hand is a root object at y 1 and z 0.3; the left hand sits at x -0.2 and the right
        // at x 0.2.
        barScript.leftHand = Hand("Left", -0.2f);
        barScript.rightHand = Hand("Right", 0.2f);
        barScript.barMat = new Material { name = "Bar" };

        var hintCanvas = Make("HintCanvas", null);
        var hint = hintCanvas.AddComponent<HintCanvasScript>();
        hint.clickSound = hintCanvas.AddComponent<AudioSource>();
        hint.hintPanel = Make("HintPanel", hintCanvas);
        hint.tutorialPanel = Make("TutorialPanel", hintCanvas);
        // Sign puts an object named after the song under TutorialPanel and the touchable sign
        // under that object.
        tutorial.inTheEndPlaySign = Sign("PlayInTheEnd", "LinkinPark - InTheEnd", hint.tutorialPanel, piano);
        tutorial.numbPlaySign = Sign("PlayNumb", "LinkinPark - Numb", hint.tutorialPanel, piano);
        tutorial.myHeartPlaySign = Sign("PlayMyHeart", "Celine Dion - My Heart Will Go On", hint.tutorialPanel, piano);
        // Printing is still off here, so hiding the panel shows no line.
        hint.tutorialPanel.SetActive(false);
        var arrowLeft = Make("ArrowLeft", hintCanvas);
        arrowLeft.AddComponent<ArrowLeftScript>().hintCanvas = hintCanvas;
        arrowLeft.AddComponent<BoxCollider>();
        var arrowRight = Make("ArrowRight", hintCanvas);
        arrowRight.AddComponent<ArrowRightScript>().hintCanvas = hintCanvas;
        arrowRight.AddComponent<BoxCollider>();

        var close = Make("ClickToClosePanel", null);
        var menu = Make("ClickToMenuPanel", null);
        // Both panels get the same script type, and each is told about both panels and the canvas.
        foreach (var panel in new[] { close, menu })
        {
            var script = panel.AddComponent<CloseHintScript>();
            script.hintCanvas = hintCanvas;
            script.clickSound = panel.AddComponent<AudioSource>();
            script.clickToClose = close;
            script.clickToMenu = menu;
            panel.AddComponent<BoxCollider>();
        }
        menu.SetActive(false);

        var headsetText = Make("HeadsetText", null);
        headsetText.AddComponent<Text>();
        headsetText.AddComponent<TestHeadsetScript>();
        // This first frame runs Start on every behaviour whose object is active in the hierarchy.
        // Behaviours under hidden objects start in the first frame after their object is shown.
        Engine.Frame();
    }

    GameObject Make(string name, GameObject parent, string tag = "Untagged")
    {
        var made = new GameObject(name) { tag = tag };
        // A null parent makes a root object. Setting the parent keeps the world position, so
        // localPosition is then zeroed to put the child at its parent's origin.
        made.transform.parent = parent?.transform;
        made.transform.localPosition = new Vector3();
        // The assignment both stores the object under its name and returns it.
        return objects[name] = made;
    }

    GameObject[] Song(string notes)
    {
        // The notes are split on single spaces, so a doubled space yields an empty name. Its
        // lookup " top" is not a key in the dictionary and throws KeyNotFoundException.
        return notes.Split(' ').Select(note => objects[note + " top"]).ToArray();
    }

    GameObject Hand(string side, float x)
    {
        var hand = Make(side + "Hand", null);
        hand.transform.position = new Vector3(x, 1, 0.3f);
        var script = hand.AddComponent<HandColliderScript>();
        script.thumb = Make(side + "Thumb", hand);
        script.index = Make(side + "Index", hand);
        // The thumb stays at the hand's origin and the index sits 0.01 along x from it; for the
        // right hand at x 0.2, the index is at world x 0.21.
        script.index.transform.localPosition = new Vector3(0.01f, 0, 0);
        return hand;
    }

    GameObject Sign(string name, string song, GameObject panel, GameObject piano)
    {
        var sign = Make(name, Make(song, panel));
        sign.AddComponent<Image>();
        sign.AddComponent<PressPlayScript>().piano = piano;
        sign.AddComponent<BoxCollider>();
        return sign;
    }

    /// <summary>Carries out one line of input, then runs one frame (or a wait's frames).</summary>
    public void Command(string line)
    {
        // RemoveEmptyEntries stops extra spaces from shifting the words. An empty line has no
        // words, so words[0] throws IndexOutOfRangeException, which is caught below.
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        int frames = 1;
        try
        {
            switch (words[0])
            {
                case "touch":
                case "leave":
                    // GetComponent<Collider> takes the first collider on each object. If either
                    // object has none, Trigger receives null and does nothing.
                    Engine.Trigger(objects[words[1]].GetComponent<Collider>(), objects[words[2]].GetComponent<Collider>(), words[0] == "touch");
                    break;
                case "move":
                    // Names may contain spaces, so the last three words are the coordinates and
                    // everything between is the name: "move C4 top 0 1 0" sets "C4 top". With
                    // fewer than four words the range throws ArgumentOutOfRangeException, which is
                    // an ArgumentException.
                    objects[string.Join(" ", words[1..^3])].transform.position = new Vector3(float.Parse(words[^3]), float.Parse(words[^2]), float.Parse(words[^1]));
                    break;
                case "wait":
                    // Seconds become frames at 64 a second: "wait 0.5" gives 32, and "wait 0.4"
                    // gives 25.6, which rounds to 26. A negative wait gives no frames at all.
                    frames = (int)Math.Round(double.Parse(words[1]) / Engine.FrameTime);
                    break;
                case "controller":
                    OVRInput.activeController = Enum.Parse<OVRInput.Controller>(words[1]);
                    break;
                case "show":
                    var shown = objects[string.Join(" ", words[1..])].transform;
                    Console.WriteLine($"{shown.gameObject.name}: position {shown.position}, scale {shown.localScale}, parent {shown.parent?.gameObject.name ?? "none"}");
                    break;
                default:
                    throw new FormatException();
            }
        }
        catch (Exception e) when (e is FormatException || e is KeyNotFoundException || e is IndexOutOfRangeException || e is ArgumentException)
        {
            // Only parse and lookup failures are reported. In that case frames keeps its value, so
            // a failed command still runs one frame.
            Console.WriteLine("cannot read: " + line);
        }
        for (int i = 0; i < frames; i++)
        {
            Engine.Frame();
        }
    }
}
