/*
 * Tests small scene components on their own, and the swipe control of character selection. Make
 * creates a fresh object carrying one component and configures it before the next Host.Frame, so
 * the component's first update already sees those values. OpenSelection opens the character screen
 * from the menu with a chosen character, and Drag feeds one horizontal drag and returns the name
 * then shown. The rest covers audio clips, rotation and path movement, level-bound objects,
 * re-parenting dropped equipment and collider lookup.
 */
using System.IO;
using System.Linq;
using JalriTec;
using UnityEngine;
using Xunit;

public class PropsTests : GameTest
{
    /// <summary>
    /// The component is added before set runs, so Awake has already run with default values; only
    /// later callbacks see the configured ones.
    /// </summary>
    static T Make<T>(System.Action<T> set) where T : Component
    {
        T made = new GameObject(typeof(T).Name).AddComponent<T>();
        set(made);
        return made;
    }

    static CharacterSelectionSwipe OpenSelection(int selected)
    {
        PreferenceManager.setLevelsPlayed(5);
        PreferenceManager.SelectedCharacter = selected;
        Host.LoadScene("Menu");
        Host.Frame();
        Find<MainMenuController>().OnPlay();
        Host.Frame();
        return Find<CharacterSelectionSwipe>();
    }

    /// <summary>
    /// A negative dx moves to the next character and a positive one moves back.
    /// </summary>
    static string Drag(CharacterSelectionSwipe swipe, float dx)
    {
        swipe.drag.Drag(new Vector2(dx, 0));
        return swipe.characterSelectionSelection.characterName.text;
    }

    [Fact]
    public void DragsSwipeCharactersOnlyWhileTouched()
    {
        var swipe = OpenSelection(0);
        // Without a touch the drag changes nothing, but the swipe sound still plays.
        Assert.Equal("Stickman", Drag(swipe, -30));
        Assert.True(swipe.swipeSound.isPlaying);
        // Once a touch is registered, dragging left moves from Stickman (0) to Ninja and stores
        // selection 1.
        swipe.CheckPlayerTouch();
        Assert.Equal("Ninja", Drag(swipe, -30));
        Assert.Equal(1, PreferenceManager.SelectedCharacter);
        Assert.Equal("Stickman", Drag(swipe, 30));
        // While the selection is mid-swipe, further drags are ignored.
        swipe.characterSelectionSelection.flag = true; // mid-swipe
        Assert.Equal("Stickman", Drag(swipe, 30));
        swipe.characterSelectionSelection.flag = false;
        // After the touch ends, drags are ignored again.
        swipe.CheckPlayerTouchUp();
        Assert.Equal("Stickman", Drag(swipe, 30));
    }

    [Theory]
    [InlineData(0, 30, 9, "Tourist", 0)]
    [InlineData(0, 30, 10, "Tourist", 10)]
    [InlineData(3, -30, 5, "Robber", 3)]
    public void SwipeOntoSoldCharacterSelectsItOnlyOnceUnlocked(int selected, float dx, int unlocked, string shown, int nowSelected)
    {
        // Swiping back from 0 reaches Tourist (10) and forward from 3 reaches Robber. A locked
        // character is shown but not selected, so selection changes only when 10 is unlocked.
        PreferenceManager.UnlockCharacter(unlocked);
        var swipe = OpenSelection(selected);
        swipe.CheckPlayerTouch();
        Assert.Equal(shown, Drag(swipe, dx));
        Assert.Equal(nowSelected, PreferenceManager.SelectedCharacter);
    }

    static void Near(Vector3 expected, Vector3 actual) => Assert.True(Vector3.Distance(expected, actual) < 0.01f);

    static string Names(AudioSource s) => string.Join(" ", s.oneShots.Select(c => c.name));

    [Fact]
    public void GameSoundsPlayOnTheirSources()
    {
        // The Enemy prefab carries the game audio manager.
        var audio = Object.Instantiate(Resources.Load("Enemy") as GameObject, Vector3.zero, Quaternion.identity).GetComponent<AudioManagerGAME>();
        var ui = Make<AudioScript>(a => a.click = a.gameObject.AddComponent<AudioSource>());
        var steps = Make<FootstepsAudio>(f => f.type = "Grass");
        var user = Make<FootstepsAudioUser>(u => u.footstepsClips = new[] { new FootstepsStruct { type = "Wood" } });
        Host.Frame();
        // The footstep type hashes are computed from the type names once the first frame has run.
        Assert.Equal(Animator.StringToHash("Grass"), steps.typeHash);
        Assert.Equal(Animator.StringToHash("Wood"), user.footstepsClips[0].typeHash);
        ui.PlayClickSound();
        Assert.True(ui.click.isPlaying);
        audio.playSambaDance();
        audio.playHipHopDance();
        Assert.Equal("hiphop", audio.DanceSource.clip.name);
        audio.stopDance();
        Assert.False(audio.DanceSource.isPlaying);
        audio.playAttack1Sound();
        audio.playAttackHitSound();
        audio.playAttackBlockSound();
        audio.PlayBlockSound();
        // With empty attack and hit lists the calls play nothing, so each of attack, hit and block
        // appears exactly once.
        audio.attack1Sounds = audio.attackHitSounds = new AudioClip[0];
        audio.playAttack1Sound();
        audio.playAttackHitSound();
        Assert.Matches("^attack[01] hit[01] block[01]$", Names(audio.m_Audio));
        // The block sound goes to the dance source, not the main one.
        Assert.Equal("block1", Names(audio.DanceSource));
        // Each handler is looked up by name and invoked in order; each is expected to add exactly
        // one clip to the reload source, in the order listed below.
        foreach (string play in ("PlayAssualtReload PlayFlameReload PlayPistolReload PlayRocketReload PlayGernadeReload PlayCrossBowReload FlameReload1 " +
            "pistolReload2 pistolReload3 PlayGernadeDrop PlayRocketDrop PlayAssaultDrop PlayCrossBowDrop PlayPistolDrop PlayFlameDrop PlayHealthFillSound").Split(' '))
            typeof(AudioManagerGAME).GetMethod(play).Invoke(audio, null);
        Assert.Equal("reload0 reload1 reload2 reload3 reload4 reload5 reload6 reload7 reload8 drop0 drop1 drop2 drop3 drop4 drop5 healthFill",
            Names(audio.reloadSound));
    }

    [Theory]
    [InlineData(Rotate.Directions.UP, 0, 1, 0)]
    [InlineData(Rotate.Directions.DOWN, 0, -1, 0)]
    [InlineData(Rotate.Directions.LEFT, -1, 0, 0)]
    [InlineData(Rotate.Directions.RIGHT, 1, 0, 0)]
    [InlineData(Rotate.Directions.FORWARD, 0, 0, 1)]
    [InlineData(Rotate.Directions.BACK, 0, 0, -1)]
    [InlineData(Rotate.Directions.ALL, 1, 1, 1)]
    public void RotateTurnsSpeedTimesStepAboutItsDirection(Rotate.Directions direction, float x, float y, float z)
    {
        Transform turned = Make<Rotate>(r => r.Direction = direction).transform;
        float Off(float degrees) => Quaternion.Angle(Quaternion.AngleAxis(degrees, new Vector3(x, y, z)), turned.localRotation);
        Host.Frame();
        Assert.True(Off(2) < 0.01f); // speed 100 x one 0.02 s step
        // After 0.98 s more the object has run 50 steps in total, 50 × 2 = 100 degrees.
        Host.Run(0.98f);
        Assert.True(Off(100) < 0.05f);
    }

    [Fact]
    public void FirstAidBagPulsesAndPropMovesOnItsPath()
    {
        var bag = Make<Rotate>(r => r.isFirstAidBag = true);
        var mover = Make<MoveOnPath>(m => m.path = new[] { Vector3.zero, new Vector3(0, 0, 4), new Vector3(4, 0, 4) });
        Host.Run(0.5f);
        // The bag grows to 1.3 times its size by 0.5 s and is back to 1 by 1 s, while the mover
        // covers each 4-unit leg of its path in 0.5 s.
        Near(Vector3.one * 1.3f, bag.transform.localScale);
        Near(new Vector3(0, 0, 4), mover.transform.localPosition);
        Host.Run(0.5f);
        Near(Vector3.one, bag.transform.localScale);
        Near(new Vector3(4, 0, 4), mover.transform.localPosition);
    }

    [Theory]
    [InlineData(5, true)]
    [InlineData(4, false)]
    [InlineData(6, false)]
    public void EscapePointStaysOnlyOnItsLevel(int level, bool active)
    {
        // The escape point is kept only when the selected level equals its levelToShow of 5.
        GameConstants.selectedLevel = level;
        var escape = Make<ShowEscapePoint>(e => e.levelToShow = 5);
        Host.Frame();
        Assert.Equal(active, escape.gameObject.activeSelf);
    }

    [Theory]
    [InlineData(true, 3f)]
    [InlineData(false, 1f)]
    public void DroppedEquipmentGoesBackUnderItsParent(bool atDropPoint, float x)
    {
        Transform rack = new GameObject().transform, sword = new GameObject().transform, shield = new GameObject().transform;
        sword.parent = shield.parent = rack;
        sword.localPosition = shield.localPosition = Vector3.right;
        var gear = new Equipment { weapon = sword, shield = shield };
        // initialize is called while both parts are still under the rack at local x 1.
        gear.initialize();
        sword.parent = shield.parent = new GameObject().transform;
        sword.parent.position = Vector3.one * 9;
        // With a drop point at x 2, both parts land at 2 + 1 = 3; without one they return to x 1
        // under the rack at the origin.
        gear.drop(atDropPoint ? Vector3.right * 2 : null);
        Assert.True(sword.parent == rack && shield.parent == rack);
        Assert.Equal(new Vector3(x, 0, 0), sword.position);
        Assert.Equal(new Vector3(x, 0, 0), shield.position);
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void BodyColliderFindsItsColliderOrWarns(bool hasCollider)
    {
        // Console output is captured during the frame and restored before asserting, so later
        // output goes back to the console.
        TextWriter console = System.Console.Out, log = new StringWriter();
        System.Console.SetOut(log);
        var body = Make<BodyColliderScript>(b => { if (hasCollider) b.gameObject.AddComponent<BoxCollider>(); });
        Host.Frame();
        System.Console.SetOut(console);
        Assert.Equal(!hasCollider, log.ToString().Contains("Warning: Collider scipt cannot find 'Collider'"));
        // Initialize reports whether the collider was found.
        Assert.Equal(hasCollider, body.Initialize());
    }
}
