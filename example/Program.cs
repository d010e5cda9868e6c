// The start: plays Unity's part for the game's scripts. It builds the Menu, Level1 and Level2
// scenes in code, as Unity would load them, loads the Menu, then takes the player's commands from
// standard input, one a line (the README lists them).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds each scene's objects in code. The static `named` cache links every script field to the
/// object of the same name. Once a scene is built, the Engine's frames and the player's commands
/// drive it.
/// </summary>
public static class Game
{
    /// <summary>
    /// The current scene's objects made by Named, by name. Menu and Level clear it first, so a
    /// reload gets fresh objects instead of ones that Load has already taken out of the scene.
    /// Within one build, a field filled by Fill and a later Named call with the same name get the
    /// very same object.
    /// </summary>
    static readonly Dictionary<string, GameObject> named = new Dictionary<string, GameObject>();
    /// <summary>
    /// How many numbered objects Fill makes for an array field of that name; any other array field
    /// gets 3. For example, a field levelResetPosition gets levelResetPosition0 to
    /// levelResetPosition7.
    /// </summary>
    static readonly Dictionary<string, int> lengths = new Dictionary<string, int>
    {
        { "selectedText", 5 }, { "lockImagesCity", 7 }, { "LockImageRural", 7 }, { "charcterLockImages", 4 },
        { "charcterBuyButton", 4 }, { "levelResetPosition", 8 }, { "backGrounds", 2 }
    };
    /// <summary>
    /// Objects with these names are created inactive.
    /// </summary>
    static readonly string[] hidden = { "characterScreen", "levelScreen", "modeScreen", "LevelScreenRural", "settingScreen", "buyScreen", "errorLabel", "purchaseScreen", "pauseScreen", "WinScreen", "failScreen" };
    /// <summary>
    /// Objects with these names get an Animation component; the one on flipPlateForm starts
    /// disabled.
    /// </summary>
    static readonly string[] animated = { "characterScreen", "levelScreen", "modeScreen", "LevelScreenRural", "settingScreen", "buyScreen", "mainMenu", "flipLeft", "flipRight", "flipPlateForm" };
    static readonly string[] buttons = { "settingButton", "rateButton", "CharacterButton" };
    /// <summary>
    /// Objects with these names are made into templates by Engine.Asset, so they stay out of the
    /// scene and can only appear through Instantiate.
    /// </summary>
    static readonly string[] prefabs = { "bloodSplash", "fire", "blast", "bombSplash", "chngeSprite", "changeSprite" };

    public static void Main()
    {
        // Scenes must be registered before the first Load, since Load looks each name up in the
        // registry and fails on an unknown one.
        Scenes();
        Engine.Load("Menu");
        // One frame runs before any input, so the menu's scripts have had Start and a first Update
        // when the first command arrives.
        Engine.Frame();
        // The loop ends when standard input ends and ReadLine gives null.
        for (string line; (line = Console.ReadLine()) != null;)
        {
            Run(line);
        }
    }

    public static void Scenes()
    {
        Engine.Register("Menu", 0, Menu);
        Engine.Register("Level1", 1, Level);
        Engine.Register("Level2", 2, Level);
    }

    public static void Run(string line)
    {
        // Removing empty entries turns a blank line into an empty array, so FirstOrDefault gives
        // null and the command is silently skipped.
        string[] word = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        try
        {
            switch (word.FirstOrDefault())
            {
                case "click": Engine.Press(word[1]); break;
                // The seconds become whole frames at 60 per second, rounded. For example, "wait
                // 0.5" runs 30 frames.
                case "wait": Engine.Wait(Number(word[1])); break;
                // "touch X" keeps one touch held at (X, 540) until the next touch command; "touch
                // off" leaves no touches.
                case "touch": Input.touches = word[1] == "off" ? new Touch[0] : new[] { new Touch { position = new Vector2(Number(word[1]), 540) } }; break;
                case "tilt": Input.acceleration = new Vector3(Number(word[1]), 0, 0); break;
                // Both names must be active objects; otherwise Active throws an ArgumentException,
                // whose message is printed.
                case "contact": Engine.Contact(Active(word[1]), Active(word[2])); break;
                case "part": Engine.Part(Active(word[1]), Active(word[2])); break;
                // The words after "show" are joined again with single spaces, so "show Main
                // Camera" finds the object named "Main Camera".
                case "show": Console.WriteLine(word.Length > 1 ? Describe(string.Join(" ", word.Skip(1))) : string.Join(" ", Engine.Active.Select(o => o.name))); break;
                case "prefs": Console.WriteLine(string.Join(" ", PlayerPrefs.ints.Select(p => p.Key + "=" + p.Value))); break;
                case null: break;
                default: throw new FormatException();
            }
        }
        catch (ArgumentException e)
        {
            Console.WriteLine(e.Message);
        }
        catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException)
        {
            Console.WriteLine("Commands: click METHOD, wait SECONDS, touch X, touch off, tilt X, contact A B, part A B, show, show NAME, prefs");
        }
    }

    /// <summary>
    /// Invariant culture, so "0.5" parses the same under any locale.
    /// </summary>
    static float Number(string text) => float.Parse(text, CultureInfo.InvariantCulture);

    static GameObject Active(string name) => Engine.Active.FirstOrDefault(o => o.name == name) ?? throw new ArgumentException("No active object named " + name);

    static string Describe(string name)
    {
        // Find also returns inactive objects still in the scene, but never templates that
        // Engine.Asset took out.
        GameObject o = Engine.Find(name) ?? throw new ArgumentException("No object named " + name);
        // Only the z angle is shown, since the rotation keeps nothing else.
        List<string> parts = new List<string> { o.name, "active " + o.activeInHierarchy, "position " + o.transform.position, "rotation " + o.transform.rotation.eulerAngles.z.ToString("0.##") };
        // Each optional part is added only when the object has that component, in this fixed
        // order.
        if (o.GetComponent<Rigidbody2D>() is Rigidbody2D body) parts.Add("velocity " + body.velocity);
        if (o.GetComponent<SpriteRenderer>() is SpriteRenderer sprite) parts.Add("sprite " + sprite.sprite?.name);
        if (o.GetComponent<Animation>() is Animation animation) parts.Add("clip " + animation.played);
        if (o.GetComponent<Text>() is Text text) parts.Add("text " + text.text);
        if (o.GetComponent<Slider>() is Slider slider) parts.Add("slider " + slider.value.ToString("0.##") + "/" + slider.maxValue);
        if (o.GetComponent<AudioSource>() is AudioSource audio) parts.Add("music " + (audio.enabled ? "on" : "off") + " volume " + audio.volume);
        return string.Join(", ", parts);
    }

    static void Menu()
    {
        named.Clear();
        MainCamera();
        GameObject menu = new GameObject("Menu");
        // Fill runs right after AddComponent, so every public field the script leaves null is
        // pointed at the object of the same name.
        Fill(menu.AddComponent<GuiManager>());
        Fill(menu.AddComponent<UnityIAP>());
    }

    static void Level()
    {
        named.Clear();
        GameObject camera = MainCamera();
        camera.AddComponent<CameraFallow>();
        camera.AddComponent<AdsManager>();
        GameObject audio = new GameObject("Audio") { tag = "Audio" };
        audio.AddComponent<AudioSource>().clip = new AudioClip { name = "win" };
        LevelManager manager = new GameObject("LevelManager").AddComponent<LevelManager>();
        // Both arrays are set before Fill, and Fill only touches null fields, so these cars and
        // stages are kept.
        manager.Character = Enumerable.Range(0, 5).Select(Car).ToArray();
        manager.Levels = Enumerable.Range(0, 10).Select(Stage).ToArray();
        Fill(manager);
        // These loops run after Fill and go through the same cache, so they place whatever objects
        // Fill gave fields of these names. Positions run x = 0, 40, … 280 at y 2.
        for (int i = 0; i < 8; i++)
        {
            Named("levelResetPosition" + i).transform.position = new Vector3(40 * i, 2, 0);
        }
        for (int i = 0; i < 2; i++)
        {
            // The two backgrounds sit at z 1 and z 2.
            Named("backGrounds" + i).transform.position = new Vector3(0, 0, i + 1);
        }
    }

    static GameObject MainCamera()
    {
        // The MainCamera tag is what Camera.main looks for.
        GameObject camera = new GameObject("Main Camera") { tag = "MainCamera" };
        camera.transform.position = new Vector3(0, 0, -10);
        camera.AddComponent<Camera>();
        camera.AddComponent<AudioSource>().clip = new AudioClip { name = "music" };
        return camera;
    }

    static GameObject Car(int index)
    {
        // Each car starts inactive and gets its two tires as children.
        GameObject car = new GameObject("Character" + index) { tag = "Player" };
        car.SetActive(false);
        car.AddComponent<Rigidbody2D>();
        car.AddComponent<Collider2D>();
        carTest drive = car.AddComponent<carTest>();
        drive.power = 10;
        drive.timeOffset = 0.5f;
        drive.gyroSpeedz = 90;
        // The front tire sits 1 unit ahead of the car's centre and the rear 1 behind, both 0.5
        // below.
        drive.frontTire = Tire("frontTire", car, 1);
        drive.rearTire = Tire("rearTire", car, -1);
        Fill(car.AddComponent<Damage>());
        return car;
    }

    static GameObject Tire(string name, GameObject car, float x)
    {
        GameObject tire = new GameObject(name);
        // The parent is set first, so the localPosition that follows is taken relative to the car.
        tire.transform.parent = car.transform;
        tire.transform.localPosition = new Vector3(x, -0.5f, 0);
        tire.AddComponent<Collider2D>();
        tire.AddComponent<TyreMovement>().speed = 360;
        TireController control = tire.AddComponent<TireController>();
        control.jumpHeight = 600;
        control.jumpSize = 300;
        // Fill runs after jumpHeight and jumpSize are set; those are numbers and are never touched
        // by Fill.
        Fill(control);
        return tire;
    }

    /// <summary>A stage and its props, each named after its tag; the WinPoint is named after the stage.</summary>
    static GameObject Stage(int index)
    {
        // The stage starts inactive, and so do all its props, since activeInHierarchy follows the
        // parent.
        GameObject stage = new GameObject("Levels" + index);
        stage.SetActive(false);
        GameObject Prop(string name, string tag, bool trigger)
        {
            GameObject prop = new GameObject(name) { tag = tag };
            prop.transform.parent = stage.transform;
            // The children are counted after this prop joins, so props land at x = 10, 20, … in
            // order of creation. The thirteenth, Npc, lands at x = 130.
            prop.transform.position = new Vector3(10 * stage.transform.children.Count, 0, 0);
            prop.AddComponent<Collider2D>().isTrigger = trigger;
            prop.AddComponent<SpriteRenderer>().sprite = new Sprite { name = name };
            return prop;
        }
        foreach (string tag in new[] { "LevelFail", "Fire", "ForceMultipliar", "Trap", "NpcWaypoint" })
        {
            Prop(tag, tag, true);
        }
        foreach (string tag in new[] { "Jump", "JumpBack", "Floor" })
        {
            Prop(tag, tag, false);
        }
        // The WinPoint of stage i is named "Level" + (i + 1). For example, Levels0 holds Level1.
        Prop("Level" + (index + 1), "WinPoint", true);
        Prop("Mine", "Mine", true).AddComponent<PointEffector2D>();
        GameObject wood = Prop("Wood", "Wood", false);
        // A kinematic body is not moved by Engine.Step.
        wood.AddComponent<Rigidbody2D>().isKinematic = true;
        wood.AddComponent<DestroyWood>();
        Fill(Prop("Hurdle", "Untagged", true).AddComponent<HardlesTrigger>());
        NpcDameage npc = Prop("Npc", "Untagged", true).AddComponent<NpcDameage>();
        npc.speed = 1;
        Fill(npc);
        GameObject parallax = new GameObject("Parallax");
        parallax.transform.parent = stage.transform;
        WaveMovement wave = parallax.AddComponent<WaveMovement>();
        wave.smoothing = 1;
        Fill(wave);
        return stage;
    }

    /// <summary>Points a script's empty object fields at the scene's objects named after them.</summary>
    static void Fill(MonoBehaviour script)
    {
        // Only public fields that are null when the script arrives here are filled. Value-type
        // fields are never null, so they are skipped.
        foreach (FieldInfo field in script.GetType().GetFields().Where(f => f.GetValue(script) == null))
        {
            Type type = field.FieldType;
            // The sequence is lazy, so Named creates numbered objects only when an array field
            // calls ToArray.
            IEnumerable<GameObject> items = Enumerable.Range(0, lengths.TryGetValue(field.Name, out int n) ? n : 3).Select(i => Named(field.Name + i));
            // Fields of any type other than these five stay null.
            if (type == typeof(GameObject)) field.SetValue(script, Named(field.Name));
            if (type == typeof(GameObject[])) field.SetValue(script, items.ToArray());
            if (type == typeof(Transform[])) field.SetValue(script, items.Select(o => o.transform).ToArray());
            // The Text or Slider is added only if this call creates the object. If Named already
            // made that name without the part, GetComponent gives null.
            if (type == typeof(Text)) field.SetValue(script, Named(field.Name, type).GetComponent<Text>());
            if (type == typeof(Slider)) field.SetValue(script, Named(field.Name, type).GetComponent<Slider>());
        }
    }

    static GameObject Named(string name, Type part = null)
    {
        // The first call for a name creates the object; later calls return the cached one and
        // ignore the part argument.
        if (!named.TryGetValue(name, out GameObject o))
        {
            named[name] = o = new GameObject(name);
            // Names in hidden, names containing "Stars" and names starting with "selectedText"
            // start inactive. For example, selectedText0 to selectedText4 are all inactive.
            o.SetActive(!hidden.Contains(name) && !name.Contains("Stars") && !name.StartsWith("selectedText"));
            if (animated.Contains(name)) o.AddComponent<Animation>().enabled = name != "flipPlateForm";
            if (buttons.Contains(name)) o.AddComponent<Button>();
            if (part == typeof(Text)) o.AddComponent<Text>();
            if (part == typeof(Slider)) o.AddComponent<Slider>();
            if (prefabs.Contains(name))
            {
                o.AddComponent<SpriteRenderer>().sprite = new Sprite { name = name };
                // The template stays in the named cache after leaving the scene, so a later Fill
                // in the same build gets the same template.
                Engine.Asset(o);
            }
        }
        return o;
    }
}
