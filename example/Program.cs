// The host's part: reads one command a line (typed keys, clicks, UI and animation events),
// runs frames, and prints what the screen would show.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;

public static class Program
{
    /// <summary>
    /// Scenes.Register runs before the first load, and seed 1 makes the Random draws repeat, so one
    /// input script prints the same output on every run. LoadScene(0) calls only Awake; Start runs
    /// at the beginning of the first Frame, so nothing has started until a run command.
    /// </summary>
    public static void Main()
    {
        Scenes.Register();
        UnityEngine.Random.InitState(1);
        Engine.LoadScene(0);
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            // Echoing each command first makes the output read as a transcript, each command
            // followed by what it printed.
            Console.WriteLine("> " + line);
            Console.Write(Command(line));
            // The quit flag is checked after every command, so commands after the one that set it
            // are never read.
            if (Engine.QuitRequested)
            {
                Console.WriteLine("The game quit.");
                return;
            }
        }
    }

    // hold KEY... | press KEY | click 0|1 | mouse X Y | send OBJECT METHOD [ARG] | play OBJECT STATE | run N | show
    public static string Command(string line)
    {
        string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // Blank lines and lines starting with # print nothing, so input scripts can carry notes.
        if (w.Length == 0 || w[0].StartsWith("#"))
            return "";
        switch (w[0])
        {
            case "hold":
                // Hold replaces the whole held set rather than adding to it: after "hold A W" then
                // "hold W" only W is held, and a bare "hold" releases every key. The set persists
                // across runs, since GetAxisRaw reads it every frame.
                Engine.Held.Clear();
                Engine.Held.UnionWith(w.Skip(1));
                return "";
            case "press":
                // The key counts as down only during the next Frame: "press E" then "run 3" makes
                // GetKeyDown(E) true in the first of the three frames only.
                Engine.Press(w[1]);
                return "";
            case "click":
                // "click 0" becomes "Mouse0", the name GetMouseButtonDown(0) looks for.
                Engine.Press("Mouse" + w[1]);
                return "";
            case "mouse":
                Input.mousePosition = new Vector3(Number(w[1]), Number(w[2]));
                return "";
            case "send":
                // The optional word is passed as a string and converted to the method's parameter
                // type. Too few words throw IndexOutOfRangeException, which nothing here catches.
                Find(w[1]).SendMessage(w[2], w.Length > 3 ? w[3] : null);
                return "";
            case "play":
                // The remaining words are joined back together, so state names containing spaces
                // arrive whole.
                Find(w[1]).GetComponent<Animator>().Play(string.Join(" ", w.Skip(2)));
                return "";
            case "run":
                // Stops early once a frame requests quitting, so the frames after the quit never
                // run.
                for (int i = 0; i < int.Parse(w[1]) && !Engine.QuitRequested; i++)
                    Engine.Frame();
                return "";
            case "show":
                return Show();
        }
        return "unknown command: " + w[0] + "\n";
    }

    /// <summary>
    /// The invariant culture makes "1.5" parse the same whatever the machine's locale.
    /// </summary>
    static float Number(string s) => float.Parse(s, CultureInfo.InvariantCulture);

    /// <summary>
    /// Up to two decimals with trailing zeros dropped: 3.456 prints "3.46" and 2.0 prints "2".
    /// </summary>
    static string F(float f) => f.ToString("0.##", CultureInfo.InvariantCulture);

    // NAME, or NAME#N for the Nth of several (from 1), inactive ones included
    public static GameObject Find(string name)
    {
        string[] parts = name.Split('#');
        GameObject[] all = Engine.Objects().Where(o => o.name == parts[0]).ToArray();
        if (all.Length == 0)
            throw new ArgumentException("no object named " + parts[0]);
        // Matches are in creation order, so "Enemy#2" picks the second Enemy made that is still in
        // the scene; a number past the count throws.
        return all[parts.Length > 1 ? int.Parse(parts[1]) - 1 : 0];
    }

    /// <summary>
    /// Searches only direct children, and throws when none has the name.
    /// </summary>
    static GameObject Child(GameObject go, string name) => Enumerable.Range(0, go.transform.childCount).Select(i => go.transform.GetChild(i).gameObject).First(c => c.name == name);

    static string OnOff(GameObject go) => go.activeInHierarchy ? "shown" : "hidden";

    /// <summary>
    /// Besides building the screen, this empties every AudioSource's Played list, so each sound is
    /// printed by one show only.
    /// </summary>
    public static string Show()
    {
        StringBuilder s = new StringBuilder();
        GameManager gm = GameManager._instance;
        UI_Manager ui = UI_Manager._instance;
        Doge doge = UnityEngine.Object.FindFirstObjectByType<Doge>();
        s.AppendLine($"scene {Engine.Scene}, frame {Time.frameCount}");
        string upgrades = gm._upgrades.Count == 0 ? "none" : string.Join(", ", gm._upgrades.Select(u => u._name));
        // A negative localScale.x means facing left; the head angle comes from eulerAngles, so it
        // lies in 0 to 360.
        s.AppendLine($"Doge at {doge.transform.position}, facing {(doge.transform.localScale.x < 0 ? "left" : "right")}, " +
            $"head {F(Find("Head").transform.rotation.eulerAngles.z)} deg, hp {F(doge._hp)}/{F(doge._maxHp)}, stomach {F(doge._stomach)}/{F(doge._maxStomach)}, " +
            $"attack {F(doge._attackPower)}, exp {F(gm._exp)}/{F(gm._expToNextLevel)}, collar {(Find("Collar").activeSelf ? "on" : "off")}, upgrades: {upgrades}");
        s.AppendLine($"HUD {OnOff(ui._ui)}: hearts {GameObject.FindGameObjectsWithTag("DogeHealth").Length}, " +
            $"hunger bar {F(Find("HungerBar").transform.localScale.x)}, health bar {F(Find("HealthBar").transform.localScale.x)}, exp bar {F(Find("ExpBar").transform.localScale.x)}, " +
            $"orange {OnOff(Find("Orange"))}, low health {OnOff(Find("LowHealth"))}");
        if (ui._speechBubble.activeInHierarchy)
            s.AppendLine($"speech bubble: \"{ui._radioText.text.Replace("\n", " / ")}\"");
        List<string> menus = new List<string>();
        // These use activeSelf, so a menu counts as open even while a parent hides it.
        foreach (string menu in new[] { "PauseMenu", "SubMenu0", "SubMenu1", "LevelUpNotification" })
        {
            if (Find(menu).activeSelf)
                menus.Add(menu);
        }
        if (ui._levelUpMenu.activeSelf)
            menus.Add("LevelUpMenu offering " + string.Join(", ", gm._upgradeSelection.Where(u => u != null).Select(u => u.GetComponent<UpgradeBase>()._name)));
        if (ui._upgradeKeep.activeSelf)
            menus.Add("UpgradeKeep keeping [" + string.Join(", ", ui._upgradeKeep.GetComponent<UpgradeKeep>().keep.Select(u => u._name)) + "] of " + upgrades);
        s.AppendLine($"menus: {(menus.Count == 0 ? "none" : string.Join("; ", menus))}; play {(ui._menuOpen ? "stopped" : "on")}");
        Camera camera = Camera.main;
        s.AppendLine($"camera at {camera.transform.position}, zoom {F(camera.orthographicSize)}, light {(Find("Light").activeSelf ? "on" : "off")}");
        string[] own = { "Doge", "Main Camera", "Light", "GameManager", "UI_Manager" };
        // Only root objects are listed, and those already described above are left out; children
        // such as Door and Outside are reported through their roots.
        foreach (GameObject go in Engine.Objects().Where(o => o.transform.parent == null && !own.Contains(o.name)))
        {
            s.Append($"  {go.name} at {go.transform.position}");
            if (go.GetComponent<EnemyHP>() is EnemyHP hp)
                s.Append($", hp {F(hp._enemyHP)}");
            if (go.GetComponent<BasePathFind>() is BasePathFind enemy)
            {
                Animator animator = go.GetComponent<Animator>();
                s.Append(enemy._knockedBack ? ", knocked back" : "");
                // Only parameters that are true are printed; one never set reads false.
                foreach (string p in new[] { "moving", "See", "stopMoving", "unroll", "playerGone" }.Where(animator.GetBool))
                    s.Append(", " + p);
            }
            if (go.GetComponent<BaseItem>() is BaseItem item)
                s.Append(item._activeInteract != null ? ", [E] shown" : "");
            if (go.GetComponent<SpriteRenderer>() is SpriteRenderer sprite)
                s.Append($", sorting order {sprite.sortingOrder}");
            if (go.GetComponent<Container>() != null)
                s.Append($", door {(Child(go, "Door").GetComponent<Animator>().GetBool("open") ? "open" : "shut")}, outside {OnOff(Child(go, "Outside"))}");
            if (go.GetComponent<CollarScene>() is CollarScene collar)
                s.Append($", cutscene {OnOff(collar._collarScene)}");
            s.AppendLine();
        }
        // The result is ignored, so a Music value never set prints as 0 dB.
        Scenes.Mixer.GetFloat("Music", out float music);
        List<string> sounds = new List<string>();
        foreach (AudioSource source in Engine.Objects().Select(o => o.GetComponent<AudioSource>()).Where(a => a != null))
        {
            sounds.AddRange(source.Played.Select(c => c.name));
            source.Played.Clear();
        }
        s.AppendLine($"mixer: Music {F(music)} dB; sounds: {(sounds.Count == 0 ? "none" : string.Join(", ", sounds))}");
        return s.ToString();
    }
}
