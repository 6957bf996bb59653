/*
 * Checks story flow in a running game: the dialogue that pauses a mission's start, a start
 * cutscene recorded on the hero before the mission loads, dialogue and cutscene triggers placed in
 * a live mission, and the page order of a comic cutscene. Time.timeScale serves as the pause
 * check, 0 while a fullscreen dialogue or cutscene is up and 1 after it. Line reads the dialogue
 * panel's speaker label, and Trigger builds the volumes the hero walks into.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>Story dialogue at a mission's start and in play, and cutscenes.</summary>
public class StoryTests : PlayerTest
{
    /// <summary>
    /// Reads the private m_speakerDialogueLabel field through Host.Get; the asserts compare its
    /// text with line keys.
    /// </summary>
    static string Line() { return ((UILabel)Host.Get(Panel("DialoguePanel").GetComponent<DialoguePanel>(), "m_speakerDialogueLabel")).text; }

    static GameObject Trigger(string name, Vector3 at, System.Type trigger)
    {
        GameObject go = Place(name, at, typeof(BoxCollider), trigger);
        // A trigger collider lets the hero pass through and raises trigger events instead of
        // blocking movement.
        go.GetComponent<BoxCollider>().isTrigger = true;
        return go;
    }

    [Fact]
    public void AMissionsStartDialogueStopsPlayShowsEachLineAndLeadsToTheBrief()
    {
        BootAsSeer();
        Play("click acceptButton", "wait 5");
        Assert.True(Shown("DialoguePanel"));
        Assert.Equal("SL01_CLEARTHEAREA_START_0", Line());
        Assert.Equal(0f, Time.timeScale);
        Play("click nextButton");
        Assert.Equal("SL01_CLEARTHEAREA_START_1", Line());
        Play("click nextButton", "wait 1");
        Assert.False(Shown("DialoguePanel"));
        Assert.True(Shown("MissionObjectivesPanel"));
        Assert.Equal(1f, Time.timeScale);
        NoErrors();
    }

    [Fact]
    public void AStartCutscenePlaysAndIsRecordedBeforeTheMissionLoads()
    {
        Boot();
        Play(ToHeroSelect);
        Play("click CaptainSteamhammerButton", "wait 2", "click acceptButton");
        bool played = false;
        // Steps at most 150 frames until gameplay shows; played keeps whether the cutscene panel
        // was seen in any frame, because it may already be gone when the loop ends.
        for (int i = 0; i < 150 && !Shown("GameplayPanel"); i++) { Engine.Step(); played |= Shown("CutscenePanel"); }
        Assert.True(played);
        Play("wait 5");
        Assert.True(Shown("DialoguePanel"));
        // VideosPlayed is cast to string because its element type is not string-typed here.
        Assert.Contains("RussianMuseumStart", GameState.CurrentCharacterDefinition.VideosPlayed.Cast<string>());
        NoErrors();
    }

    [Fact]
    public void TriggersInPlayShowABoxDialogueOrPauseForAFullscreenOneOrACutscene()
    {
        Character hero = StartSeerMission();
        DialogueTrigger box = Trigger("BoxDialogue", new Vector3(2f, 0f, 0f), typeof(DialogueTrigger)).GetComponent<DialogueTrigger>();
        box.m_dialogue.Add(new Dialogue(CharacterManager.Characters.Seer, "SEER_LINE", 1f));
        // Activated only after its dialogue line is added.
        box.gameObject.SetActive(true);
        Walk(hero, new Vector3(2f, 0f, 0f));
        HudPanel hud = Object.FindObjectOfType<HudPanel>();
        Assert.True(hud.DialogueBox.activeSelf);
        Assert.Equal("SEER_LINE", hud.DialogueBoxBody.text);

        DialogueTrigger fullscreen = Trigger("FullscreenDialogue", new Vector3(4f, 0f, 0f), typeof(DialogueTrigger)).GetComponent<DialogueTrigger>();
        fullscreen.m_dialogueDisplayType = DialogueChain.ChainDisplayType.Fullscreen;
        fullscreen.m_dialogue.Add(new Dialogue(CharacterManager.Characters.Seer, "SEER_SPEECH"));
        fullscreen.gameObject.SetActive(true);
        Walk(hero, new Vector3(4f, 0f, 0f));
        Assert.Equal("SEER_SPEECH", Line());
        Assert.Equal(0f, Time.timeScale);
        Play("click nextButton");
        Assert.Equal(1f, Time.timeScale);

        GameObject cutscene = Trigger("Cutscene", new Vector3(6f, 0f, 0f), typeof(CutsceneTrigger));
        cutscene.SetActive(true);
        // Holding D steps the hero from x = 4 toward the cutscene trigger at x = 6, for at most
        // 100 frames; the key is released so the hero stops once the panel appears.
        Input.Press(KeyCode.D);
        for (int i = 0; i < 100 && !Shown("CutscenePanel"); i++) Engine.Step();
        Input.Release(KeyCode.D);
        Assert.Equal(0f, Time.timeScale);
        Assert.False(Shown("GameplayPanel"));
        Play("wait 3");
        Assert.Equal(1f, Time.timeScale);
        Assert.True(Shown("GameplayPanel"));
        Walk(hero, new Vector3(0f, 0f, 4f));
        // Killing every living minion after the walk is expected to complete the primary objective
        // and open the closing dialogue.
        foreach (Character minion in Living(CharacterManager.CharacterType.Minion)) Kill(minion);
        Play("wait 4");
        Assert.Equal(ObjectiveResult.Complete, MissionManager.Instance.Mission.PrimaryObjective.ObjectiveResult);
        Assert.True(Shown("DialoguePanel"));
        NoErrors();
    }

    [Fact]
    public void AComicCutsceneShowsItsPagesOneAfterAnother()
    {
        StartSeerMission();
        GameObject go = new GameObject("Comic");
        // Inactive before AddComponent, so the comic's Awake and OnEnable wait until its fields
        // are set through Host.Set.
        go.SetActive(false);
        ComicCutScene comic = go.AddComponent<ComicCutScene>();
        GameObject[] art = new GameObject[2];
        ComicCutScene.Panel[] pages = new ComicCutScene.Panel[2];
        for (int i = 0; i < 2; i++)
        {
            GameObject page = new GameObject("Page" + i, typeof(UIPanel));
            page.transform.parent = go.transform;
            art[i] = new GameObject("Art" + i);
            // Kept as object so each Host.Set changes the same instance that is cast back below,
            // which also works if Panel is a value type.
            object panel = new ComicCutScene.Panel();
            Host.Set(panel, "m_panel", page.GetComponent<UIPanel>());
            Host.Set(panel, "m_displayingObjects", new[] { art[i] });
            pages[i] = (ComicCutScene.Panel)panel;
        }
        Host.Set(comic, "m_panels", pages);
        // The first page stays up for 1 second; after RunFor(1.2f) the second page's art is active
        // while the first's stays on, so pages pile up rather than replace each other.
        Host.Set(comic, "m_timerPerPanels", new[] { 1f, 0f });
        go.SetActive(true);
        Engine.Step();
        Assert.True(art[0].activeSelf);
        Assert.False(art[1].activeSelf);
        Engine.RunFor(1.2f);
        Assert.True(art[0].activeSelf && art[1].activeSelf);
        NoErrors();
    }
}
