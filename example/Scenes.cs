// The host's part: the app's two scenes, built as the engine would load them, and registered as
// level 0 (the splash) and level 1 (the main scene). The tests build their scenes here too.
using UnityEngine;

/// <summary>
/// Builds the object trees that the scripts are handed, naming every object so that a tap line in
/// Program.cs can reach it through GameObject.Find, which returns the first active object of that
/// name in creation order.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Must run before the first Application.LoadLevel, which calls the builder stored for the
    /// index directly and throws for an index that was never registered; the names let
    /// LoadLevel("main") reach level 1 as well.
    /// </summary>
    public static void Register()
    {
        PlayerLoop.RegisterLevel(0, "splash", BuildSplash);
        PlayerLoop.RegisterLevel(1, "main", BuildMain);
    }

    /// <summary>
    /// LoadLevel has already emptied the scene and its coroutines before calling this, so the
    /// splash holds only the object below.
    /// </summary>
    private static void BuildSplash()
    {
        // Bootstrap's Awake runs inside AddComponent; its Start waits for the first
        // PlayerLoop.RunFrame.
        new GameObject("Splash").AddComponent<Bootstrap>();
    }

    /// <summary>
    /// The UI root, the notificationTarget, holds the menu and the five panels; the menu comes first,
    /// so its Start hides the panels before their scripts start. Application stands apart.
    /// </summary>
    private static void BuildMain()
    {
        GameObject ui = new GameObject("UI");
        // AddComponent calls Awake before this method sets the fields below, so the menu's Awake
        // sees them unset, while its Start, run on the next frame, sees them all. Start runs in
        // the order the objects were made, and Menu is made before any panel.
        MenuSelectorController menu = Add<MenuSelectorController>(ui, "Menu");
        // The flag decides whether a button gets a selIndicator child; of the five, only
        // CommunityButton goes without one.
        menu.coursesButton = MenuButton(menu, "CoursesButton", true);
        menu.logButton = MenuButton(menu, "LogButton", true);
        menu.musicButton = MenuButton(menu, "MusicButton", true);
        menu.communityButton = MenuButton(menu, "CommunityButton", false);
        menu.infoButton = MenuButton(menu, "InfoButton", true);
        menu.coursesPanel = Add<UIPanel>(ui, "CoursesPanel");
        menu.logPanel = Add<UIPanel>(ui, "LogPanel");
        menu.musicPanel = Add<UIPanel>(ui, "MusicPanel");
        menu.communityPanel = Add<UIPanel>(ui, "CommunityPanel");
        menu.infoPanel = Add<UIPanel>(ui, "InfoPanel");

        // The view scripts go on the panel objects themselves, so a tap such as "LogPanel method"
        // reaches both the UIPanel and the view, since SendMessage calls every component of its
        // target.
        GameObject panel = menu.logPanel.gameObject;
        LogViewController log = panel.AddComponent<LogViewController>();
        log.countsText = Add<SpriteText>(panel, "countsText");
        log.resetText = Add<SpriteText>(panel, "resetText");
        log.timeSpentText = Add<SpriteText>(panel, "timeSpentText");
        log.atEachLevelText = Add<SpriteText>(panel, "atEachLevelText");
        // Five materials, each a new Material whose colour starts white.
        log.materials = new Material[5];
        for (int i = 0; i < log.materials.Length; i++)
        {
            log.materials[i] = new Material();
        }
        // Buttons lotus0 to lotus34 in array order, all children of the log panel, so hiding the
        // panel recursively hides them too.
        log.lotuses = new UIButton[35];
        for (int i = 0; i < log.lotuses.Length; i++)
        {
            log.lotuses[i] = Add<UIButton>(panel, "lotus" + i);
        }

        panel = menu.musicPanel.gameObject;
        MusicViewController music = panel.AddComponent<MusicViewController>();
        music.languageText = Add<SpriteText>(panel, "languageText");
        music.languageValue = Add<SpriteText>(panel, "languageValue");
        music.styleText = Add<SpriteText>(panel, "styleText");
        music.foregroundVolText = Add<SpriteText>(panel, "foregroundVolText");
        music.backgroundVolText = Add<SpriteText>(panel, "backgroundVolText");
        music.chimeBetweenExercisesText = Add<SpriteText>(panel, "chimeBetweenExercisesText");
        music.chimeAtEndOfWorkoutText = Add<SpriteText>(panel, "chimeAtEndOfWorkoutText");
        music.musicLabel = Add<SpriteText>(panel, "musicLabel");
        music.foregroundVol = Add<UISlider>(panel, "foregroundVol");
        music.backgroundVol = Add<UISlider>(panel, "backgroundVol");
        music.chimeAtEnd = Add<UIStateToggleBtn>(panel, "chimeAtEnd");
        music.chimeBetween = Add<UIStateToggleBtn>(panel, "chimeBetween");

        panel = menu.communityPanel.gameObject;
        // The community view gets only its label.
        panel.AddComponent<CommunityViewController>().communityLabel = Add<SpriteText>(panel, "communityLabel");

        panel = menu.infoPanel.gameObject;
        InfoViewController info = panel.AddComponent<InfoViewController>();
        // The video panel is a bare UIPanel; each of the five text topics below also gets a
        // TextScroller from InfoTopic.
        info.videoPanel = Add<UIPanel>(panel, "VideoPanel");
        info.pranayamaPanel = InfoTopic(panel, "PranayamaPanel");
        info.breathingPanel = InfoTopic(panel, "BreathingPanel");
        info.exercisesPanel = InfoTopic(panel, "ExercisesPanel");
        // Named MusicTopicPanel to keep it apart from the menu's MusicPanel; a second MusicPanel,
        // made later, would never be found by a tap while the first is active.
        info.musicPanel = InfoTopic(panel, "MusicTopicPanel");
        info.animationPanel = InfoTopic(panel, "AnimationPanel");
        info.videoSelector = Add<UIStateToggleBtn>(panel, "videoSelector");
        info.pranayamaSelector = Add<UIStateToggleBtn>(panel, "pranayamaSelector");
        info.breathingSelector = Add<UIStateToggleBtn>(panel, "breathingSelector");
        info.exercisesSelector = Add<UIStateToggleBtn>(panel, "exercisesSelector");
        info.musicSelector = Add<UIStateToggleBtn>(panel, "musicSelector");
        info.animationSelector = Add<UIStateToggleBtn>(panel, "animationSelector");
        info.versionInfo = Add<SpriteText>(panel, "versionInfo");
        // Left inactive and unparented so that Find skips it; the stub list copies only its name
        // into each item.
        info.stringItemPrefab = new GameObject("StringItem");
        info.stringItemPrefab.active = false;

        // Made after the whole UI, so the controller and its packs start after the menu and the
        // views.
        GameObject application = new GameObject("Application");
        AppSkin skin = Add<AppSkin>(application, "Skin");
        // One colour per kind of step (inhale, inhale hold, exhale, exhale hold), as RGBA from 0
        // to 1.
        skin.dialInhaleColor = new Color(0.2f, 0.6f, 1f, 1f);
        skin.dialInhaleRetainColor = new Color(0.1f, 0.3f, 0.8f, 1f);
        skin.dialExhaleColor = new Color(1f, 0.6f, 0.2f, 1f);
        skin.dialExhaleRetainColor = new Color(0.8f, 0.3f, 0.1f, 1f);
        // Inactive from the start, so Find does not return it and no tap reaches it until it is
        // shown.
        GameObject warning = new GameObject("WarningPopup");
        warning.active = false;

        // As with the menu, Awake runs here before notificationTarget and the arrays are set;
        // Start sees them.
        ApplicationController controller = application.AddComponent<ApplicationController>();
        controller.notificationTarget = ui;
        controller.skins = new AppSkin[] { skin };
        controller.languages = new LanguagePack[] { English(application), Deutsch(application) };
        controller.soundPacks = new SoundPack[] { SoundPack(application, "Serenity"), SoundPack(application, "Tranquility") };
        controller.warningPopupMessage = warning;
    }

    /// <summary>
    /// Makes a named child of parent with one component. The component takes the object's name, and
    /// its Awake has already run when this returns, before the caller sets any field.
    /// </summary>
    private static T Add<T>(GameObject parent, string name) where T : Component, new()
    {
        GameObject gameObject = new GameObject(name);
        gameObject.transform.parent = parent.transform;
        return gameObject.AddComponent<T>();
    }

    /// <summary>
    /// Buttons hang under the Menu object, so a message broadcast to the menu reaches them too.
    /// </summary>
    private static UIButton MenuButton(MenuSelectorController menu, string name, bool withIndicator)
    {
        UIButton button = Add<UIButton>(menu.gameObject, name);
        if (withIndicator)
        {
            // A bare object with no component, reachable through the button's Transform.FindChild
            // and shown or hidden along with the button.
            new GameObject("selIndicator").transform.parent = button.transform;
        }
        return button;
    }

    /// <summary>
    /// Each topic holds its text in a UIScrollList on a child named TextScroller.
    /// </summary>
    private static UIPanel InfoTopic(GameObject info, string name)
    {
        UIPanel topic = Add<UIPanel>(info, name);
        Add<UIScrollList>(topic.gameObject, "TextScroller");
        return topic;
    }

    /// <summary>
    /// The pack object and its packName carry the same name.
    /// </summary>
    private static SoundPack SoundPack(GameObject application, string packName)
    {
        SoundPack pack = Add<SoundPack>(application, packName);
        pack.packName = packName;
        return pack;
    }

    private static LanguagePack English(GameObject application)
    {
        // languageName repeats the object's name; the texts are stored as given, with the <br>
        // marks included.
        LanguagePack pack = Add<LanguagePack>(application, "english");
        pack.languageName = "english";
        pack.info_pranayama = "Pranayama is the practice of guiding the breath. Each pattern says how long you breathe in, hold and breathe out, in equal counts. <br> Sit upright, relax your shoulders and follow the dial.";
        pack.info_breathing = "Breathe in through the nose and let the belly rise before the chest. Breathe out slowly and completely. <br> Never force a hold, and stop if you feel dizzy.";
        pack.info_exercise = "A course gives you a pattern, a timing and a duration. The timing sets the length of one count, so a higher number slows every step.";
        pack.info_music = "The music style chooses the sounds that mark each step. Set the foreground and background volume on the settings screen.";
        pack.info_animation = "The dial fills with the colour of each step as you breathe: inhale, hold, exhale and hold again.";
        pack.beginner = "Beginner";
        pack.intermediate = "Intermediate";
        pack.advanced = "Advanced";
        pack.buyFullVersion = "Buy the full version";
        pack.counts = "counts";
        pack.reset = "reset";
        pack.timeSpent = "time spent";
        pack.atLevel = "at each level";
        pack.style = "music style";
        pack.foregroundVolume = "foreground volume";
        pack.backgroundVolume = "background volume";
        pack.chimeBetweenExercises = "chime between exercises";
        pack.chimeAtEndOfWorkout = "chime at end of workout";
        pack.language = "language";
        return pack;
    }

    private static LanguagePack Deutsch(GameObject application)
    {
        // Sets the same twenty fields as English; a field added to one pack must also be added to
        // the other, or it stays unset there.
        LanguagePack pack = Add<LanguagePack>(application, "deutsch");
        pack.languageName = "deutsch";
        pack.info_pranayama = "Pranayama ist die Kunst, den Atem zu lenken. Jedes Muster sagt, wie lange du einatmest, anhältst und ausatmest, in gleichen Zählzeiten. <br> Sitze aufrecht, entspanne die Schultern und folge der Scheibe.";
        pack.info_breathing = "Atme durch die Nase ein und lass zuerst den Bauch sich heben. Atme langsam und vollständig aus. <br> Halte den Atem nie mit Gewalt an und höre auf, wenn dir schwindlig wird.";
        pack.info_exercise = "Ein Kurs gibt dir ein Muster, ein Tempo und eine Dauer. Das Tempo bestimmt die Länge einer Zählzeit, eine höhere Zahl macht jeden Schritt langsamer.";
        pack.info_music = "Der Musikstil wählt die Klänge, die jeden Schritt markieren. Die Lautstärken stellst du in den Einstellungen ein.";
        pack.info_animation = "Die Scheibe füllt sich beim Atmen mit der Farbe jedes Schritts: einatmen, halten, ausatmen und wieder halten.";
        pack.beginner = "Anfänger";
        pack.intermediate = "Fortgeschrittene";
        pack.advanced = "Experten";
        pack.buyFullVersion = "Vollversion kaufen";
        pack.counts = "Zählzeiten";
        pack.reset = "zurücksetzen";
        pack.timeSpent = "verbrachte Zeit";
        pack.atLevel = "auf jeder Stufe";
        pack.style = "Musikstil";
        pack.foregroundVolume = "Lautstärke vorne";
        pack.backgroundVolume = "Lautstärke hinten";
        pack.chimeBetweenExercises = "Glocke zwischen den Übungen";
        pack.chimeAtEndOfWorkout = "Glocke am Ende des Trainings";
        pack.language = "Sprache";
        return pack;
    }
}
