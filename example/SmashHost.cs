using System;
using System.Linq;
using System.Reflection;
using System.Text;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// The host's part, what the Unity editor and player would give the game: scene 0 (the load screen),
/// scene 1 (the camera with Core, SmashManager and AF, and the objects their fields name), the
/// prefabs, the frames, the clicks, the screen as text, and the app's pause, resume and quit.
/// </summary>
public class SmashHost
{
    public const float Frame = 1f / 60;

    readonly float aspect;
    /// <summary>
    /// Set at the end of BuildGameScene; Step reads it to decide when Started turns true.
    /// </summary>
    bool gameBuilt;

    /// <summary>True once the game scene has run its first frame.</summary>
    public bool Started { get; private set; }

    public SmashHost(string dataFolder = null, float aspect = 0.5625f)
    {
        this.aspect = aspect;
        // Set before any scene is built, so code run while scene 0 loads already uses this folder.
        if (dataFolder != null) { Application.persistentDataPath = dataFolder; }
        Engine.scenes[0] = BuildLoadScene;
        Engine.scenes[1] = BuildGameScene;
        Engine.prefabs["Entry"] = BuildEntry;
        Engine.prefabs["Textspam"] = () => Filled<TextSpammer>(new GameObject("Textspam")).gameObject;
        Engine.prefabs["AudioX"] = () => new GameObject("AudioX").AddComponent<AudioSource>().gameObject;
        Engine.prefabs["MiniSmasher"] = BuildMiniSmasher;
        // Registration comes first because LoadScene runs scenes[0] at once.
        Engine.LoadScene(0);
    }

    /// <summary>Runs frames of 1/60 s for that many seconds.</summary>
    public void Step(float seconds)
    {
        // Rounds to whole frames, with at least one: Step(Frame) runs 1, Step(0.5f) runs 30 and
        // Step(0) still runs 1.
        for (int i = 0; i < Math.Max(1, (int)Math.Round(seconds / Frame)); i++)
        {
            // Read before the frame, so the frame whose end-of-frame scene swap builds scene 1
            // does not count. Started turns true only after a frame run wholly in the game scene,
            // with its Start calls included.
            bool inGame = gameBuilt;
            Engine.Step(Frame);
            Started = Started || inGame;
        }
    }

    /// <summary>The EventSystem's click on the n-th active button of that type; false when there is none.</summary>
    public bool Click(string type, int n = 0)
    {
        // Only active objects count, in the order they were made; n = 1 skips the first match and
        // takes the second.
        BaseButton button = Engine.Objects.Where(o => o.activeInHierarchy).Select(o => o.GetComponent<BaseButton>())
            .Where(b => b != null && b.myType == type).Skip(n).FirstOrDefault();
        if (button == null) { return false; }
        button.OnPointerClick(new PointerEventData());
        return true;
    }

    /// <summary>Every active, visible, non-empty text as "path: text", then "--".</summary>
    public string Screen()
    {
        StringBuilder screen = new StringBuilder();
        foreach (GameObject o in Engine.Objects.Where(o => o.activeInHierarchy))
        {
            TextMeshProUGUI text = o.GetComponent<TextMeshProUGUI>();
            // Skips texts with no string and texts whose alpha is 0 or less, such as ones faded
            // out by a tween.
            if (text == null || text.text == string.Empty || text.color.a <= 0) { continue; }
            string path = o.name;
            // Walks up the parents, so scoreTxt under scoreHolder under the camera prints as Main
            // Camera/scoreHolder/scoreTxt.
            for (Transform t = o.transform.parent; t != null; t = t.parent) { path = t.name + "/" + path; }
            screen.AppendLine(path + ": " + text.text);
        }
        return screen.Append("--").ToString();
    }

    public void Pause() { Engine.SendPause(true); }
    public void Resume() { Engine.SendPause(false); }
    public void Quit() { Engine.SendQuit(); }

    GameObject NewCamera()
    {
        GameObject cam = new GameObject("Main Camera");
        cam.AddComponent<Camera>().aspect = aspect;
        cam.transform.position = new Vector3(0, 0, -10);
        return cam;
    }

    void BuildLoadScene()
    {
        Fill(NewCamera().AddComponent<LoadScreen>());
    }

    void BuildGameScene()
    {
        GameObject cam = NewCamera();
        // AddComponent already runs Awake here, before Fill gives the fields their objects; Start
        // waits for the next Step, when the whole scene is in place.
        Core core = cam.AddComponent<Core>();
        SmashManager smash = cam.AddComponent<SmashManager>();
        cam.AddComponent<AF>();
        core.smashManager = smash;
        // SmashManager is filled before Core reads smash.unlockPopup. Core's own Fill comes last,
        // so the fields set just above are kept, because Fill skips fields that are not null.
        Fill(smash);
        core.unlockPopup = smash.unlockPopup.gameObject;
        OfflinePopup offline = Filled<OfflinePopup>(Child(cam, "offlinePopup"));
        core.offlinePopup = offline.gameObject;
        Fill(core);

        // What the code finds by name, by parent or by GetComponent rather than through a field.
        core.textSpamHolder.name = "TextSpamHolder";
        core.smasherHolder.name = "SmasherHolder";
        core.cover.AddComponent<BaseObj>();
        core.newItemAtLabel.gameObject.AddComponent<BaseObj>();
        GameObject tapToSmash = Parent(core.tapToSmash.gameObject, "tapToSmashHolder");
        tapToSmash.AddComponent<BaseObj>();
        Parent(core.scoreTxt.gameObject, "scoreHolder").AddComponent<BaseObj>();
        core.MenuObjects.AddComponent<MenuManager>();
        smash.smashObj.objShadow.gameObject.AddComponent<Canvas>();
        smash.smashFlash.AddComponent<SpriteRenderer>();
        ObjDetails details = smash.objDetails;
        // Moved from under ObjDetails to the camera, so it has to be hidden on its own in the list
        // below; the gold name and value texts move with it.
        details.GoldTxtRef.transform.SetParent(cam.transform);
        details.goldObjName.transform.SetParent(details.GoldTxtRef.transform);
        details.goldObjValue.transform.SetParent(details.GoldTxtRef.transform);
        details.rareTxt.transform.SetParent(details.RareRef.transform);

        // Each Button call adds a BaseButton whose myType is the word that Program's click command
        // names.
        Button(Child(cam, "BigTap"), "BigTap");
        Button(core.settingsBtn, "settings");
        SettingsScreen settings = core.settingsScreen;
        Button(settings.backBtn, "settingsBack");
        Button(settings.removeAds, "removeAds");
        foreach (string type in new[] { "privacy", "restore", "toggleHaptics", "toggleSFX", "settingsDebug", "setEnglish", "setChinese", "alvara", "sr" })
        {
            Button(Child(settings.gameObject, type), type);
        }
        foreach (string type in new[] { "policyBack", "privacyLink", "termsLink", "adChoicesLink" })
        {
            Button(Child(core.policyPopup.gameObject, type), type);
        }
        Button(Child(core.unlockPopup, "unlockItemOk"), "unlockItemOk");
        Button(Child(offline.gameObject, "offlineCollectBasic"), "offlineCollectBasic");
        Button(offline.btnBkgd.gameObject, "offlineCollectReward");

        // A hidden parent makes every child inactive in the hierarchy too, so Click and Screen
        // skip them all.
        foreach (GameObject hidden in new[] { core.policyPopup.gameObject, core.processingPopup.gameObject, core.adComingPopup.gameObject, settings.gameObject, details.gameObject, details.GoldTxtRef, tapToSmash })
        {
            hidden.SetActive(false);
        }
        gameBuilt = true;
    }

    static GameObject BuildEntry()
    {
        GameObject entry = new GameObject("Entry");
        Button(entry, "entryPushed");
        Filled<EntryManager>(entry).flash.gameObject.AddComponent<BaseObj>();
        return entry;
    }

    static GameObject BuildMiniSmasher()
    {
        MiniSmasher mini = new GameObject("MiniSmasher").AddComponent<MiniSmasher>();
        mini.smashers = Enumerable.Range(0, 11).Select(i => Child(mini.gameObject, "smasher" + i).AddComponent<Image>()).ToList();
        mini.smashers.ForEach(image => image.gameObject.SetActive(false));
        return mini.gameObject;
    }

    static GameObject Child(GameObject parent, string name)
    {
        GameObject child = new GameObject(name);
        child.transform.SetParent(parent.transform);
        return child;
    }

    // Puts a new parent between the object and its parent.
    static GameObject Parent(GameObject child, string name)
    {
        // The child must already have a parent; SetParent keeps its world position through both
        // moves.
        GameObject holder = Child(child.transform.parent.gameObject, name);
        child.transform.SetParent(holder.transform);
        return holder;
    }

    static void Button(GameObject on, string type)
    {
        on.AddComponent<BaseButton>().myType = type;
    }

    static T Filled<T>(GameObject on) where T : Component
    {
        T part = on.AddComponent<T>();
        Fill(part);
        return part;
    }

    /// <summary>
    /// Each null public GameObject or Component field (but the "_" plumbing of BaseObj) gets a new child
    /// named after the field, holding that component, itself filled the same way.
    /// </summary>
    static void Fill(Component part)
    {
        foreach (FieldInfo field in part.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
        {
            bool isObject = field.FieldType == typeof(GameObject);
            // Fields whose names start with '_' are left alone, and so are fields already set,
            // such as core.unlockPopup above.
            if (field.Name.StartsWith("_") || field.GetValue(part) != null) { continue; }
            // Only GameObject and Component types are filled; a string, number, list or array
            // field gets nothing.
            if (!isObject && !typeof(Component).IsAssignableFrom(field.FieldType)) { continue; }
            GameObject child = Child(part.gameObject, field.Name);
            if (isObject) { field.SetValue(part, child); continue; }
            Component inner = child.AddComponent(field.FieldType);
            // Recursive: a field title of type TextMeshProUGUI becomes a child named title holding
            // a new TextMeshProUGUI, whose own fields are then filled the same way.
            Fill(inner);
            field.SetValue(part, inner);
        }
    }
}
