/*
 * Drives scripts through simulated frames and checks what they change: camera turning, walking and
 * jumping, a glowing cue, a particle cue, questionnaire logging, terrain tree toggling, annotation
 * sorting and saved runs. Every test class derives from SceneTest, whose constructor resets Host
 * and points Application.dataPath at a fresh temporary Assets folder before the test body runs.
 * Tests set input through Input.SetAxis or Input.PressButton, advance time with Host.Frame for one
 * frame or Host.Run for a span of seconds, and then assert on transforms, materials or written
 * files.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The stand-in's scene and clock are static, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test builds its own scene on a cleared stand-in, and writes into a fresh folder.
/// </summary>
public abstract class SceneTest
{
    protected SceneTest()
    {
        Host.Reset();
        // Files written beside Assets, such as the questionnaire log and playerData.json, land in
        // this new temporary folder, so no test sees another's saves.
        Application.dataPath = Path.Combine(Directory.CreateTempSubdirectory().FullName, "Assets");
    }

    /// <summary>
    /// Compares each axis to three decimal places, which is enough for the rounded sines and
    /// cosines the tests expect.
    /// </summary>
    protected static void Near(Vector3 expected, Vector3 actual)
    {
        Assert.Equal(expected.x, actual.x, 3);
        Assert.Equal(expected.y, actual.y, 3);
        Assert.Equal(expected.z, actual.z, 3);
    }
}

public class ScriptTests : SceneTest
{
    [Fact]
    public void MouseLookTurnsTheViewAndClampsThePitch()
    {
        Transform view = new GameObject("Camera").AddComponent<MouseMovement>().transform;
        Input.SetAxis("Mouse X", 18); // 18 × 100 / 60: 30° right in one frame
        Host.Frame();
        Input.SetAxis("Mouse X", 0);
        // A 30° yaw to the right gives forward (sin 30°, 0, cos 30°) = (0.5, 0, 0.866).
        Near(new Vector3(0.5f, 0, 0.866f), view.forward);

        Input.SetAxis("Mouse Y", 100); // far past straight up
        // A full second of this input pushes the pitch up to its clamp at straight up.
        Host.Run(1);
        Input.SetAxis("Mouse Y", -18); // 30° back down from the clamp
        Host.Frame();
        // From straight up, turning 30° down leaves a 60° pitch at 30° yaw: (cos 60°·sin 30°, sin
        // 60°, cos 60°·cos 30°) = (0.25, 0.866, 0.433). Without the clamp the pitch would pass
        // vertical and this vector would not come out.
        Near(new Vector3(0.25f, 0.866f, 0.433f), view.forward);
    }

    [Fact]
    public void PlayerWalksAtSpeedJumpsOnlyFromTheGroundAndLandsBack()
    {
        // The ground's top face is at y 0 (centre −0.5, height 1), and it sits on layer 8 so that
        // groundMask 1 << 8 below lets the ground check see it.
        GameObject ground = new GameObject("Ground") { layer = 8 };
        ground.transform.localPosition = new Vector3(0, -0.5f, 0);
        ground.transform.localScale = new Vector3(100, 1, 100);
        ground.AddComponent<Collider>();
        GameObject player = new GameObject("Player");
        player.transform.localPosition = new Vector3(0, 1, 0);
        PlayerMovement movement = player.AddComponent<PlayerMovement>();
        movement.controller = player.AddComponent<CharacterController>();
        movement.groundMask = 1 << 8;
        movement.groundCheck = new GameObject("GroundCheck").transform;
        movement.groundCheck.SetParent(player.transform);

        Input.SetAxis("Vertical", 1);
        Host.Run(1);
        Input.SetAxis("Vertical", 0);
        // One second of full forward input moves the player 12 units along z with no change in
        // height, so the walk speed is 12 per second.
        Near(new Vector3(0, 1, 12), player.transform.position);

        Input.PressButton("Jump");
        Host.Run(0.8f); // past the top, 3 up, and falling
        float falling = player.transform.position.y;
        Assert.True(falling > 3);
        // A jump pressed in mid-air must not lift the player, so one frame later the height is
        // lower.
        Input.PressButton("Jump");
        Host.Frame();
        Assert.True(player.transform.position.y < falling);
        Host.Run(1);
        // Another second lets the player fall and come to rest at height 1 on the ground.
        Assert.Equal(1, player.transform.position.y, 3);
    }

    [Fact]
    public void GlowCueTurnsRedGlowsPulsesAndBobsAboutItsStart()
    {
        GameObject sphere = new GameObject("Sphere");
        sphere.transform.localPosition = new Vector3(0, 2, 0);
        Material material = sphere.AddComponent<Renderer>().material;
        sphere.AddComponent<NewBehaviourScript>();
        Host.Run(0.5f); // pulse at its largest, bob at sin(1)

        Assert.Equal(Color.red, material.color);
        Assert.True(material.IsKeywordEnabled("_EMISSION"));
        Assert.Equal(new Color(0, 2, 2, 2), material.GetColor("_EmissionColor"));
        Near(new Vector3(1.2f, 1.2f, 1.2f), sphere.transform.localScale);
        // The bob is measured from the starting height of 2: 2 + 0.5·sin(1).
        Near(new Vector3(0, 2 + Mathf.Sin(1) * 0.5f, 0), sphere.transform.position);
    }

    [Fact]
    public void ParticleCueIsShownInASceneWithoutATimer()
    {
        ParticleCueManager manager = new GameObject("Cues").AddComponent<ParticleCueManager>();
        manager.objectsToHighlight = new[] { new GameObject("A"), new GameObject("B"), new GameObject("C") };
        manager.ParticleCue = new GameObject("Particles").AddComponent<ParticleSystem>();
        // With three objects and no timer in the scene, the first frame is enough to start the
        // particle system.
        Host.Frame();
        Assert.True(manager.ParticleCue.isPlaying);
    }

    [Fact]
    public void QuestionnaireAppendsTheSelectedLabelsOrMinusOne()
    {
        QuestionManager manager = new GameObject("Questionnaire").AddComponent<QuestionManager>();
        manager.submitButton = new GameObject("Submit").AddComponent<Button>();
        manager.questions = new List<QuestionManager.QuestionBlock>();
        Toggle[] first = Question(manager, "4", "n/a");
        Toggle[] second = Question(manager, "2");
        // One frame lets the manager run its start-up before the submit button is clicked.
        Host.Frame();

        // On the first submit, 4 is chosen for the first question and nothing for the second,
        // which the log expects as "4 -1".
        first[0].isOn = true;
        manager.submitButton.onClick.Invoke();
        // On the second submit, n/a is chosen for the first question and 2 for the second, which
        // the log expects as "-1 2".
        first[1].isOn = true;
        second[0].isOn = true;
        manager.submitButton.onClick.Invoke();

        // Each submit appends one JSON line to questionnaire_log.jsonl, in the folder above
        // Assets.
        string[] lines = File.ReadAllLines(Path.Combine(Application.dataPath, "../questionnaire_log.jsonl"));
        Assert.Equal(new[] { "4 -1", "-1 2" }, lines.Select(l => string.Join(" ", JsonUtility.FromJson<QuestionnaireResponse>(l).responses)));
    }

    /// <summary>
    /// Adds one question block to the manager. Each toggle joins the block's group and carries its
    /// label as text on a child object.
    /// </summary>
    private static Toggle[] Question(QuestionManager manager, params string[] labels)
    {
        QuestionManager.QuestionBlock block = new QuestionManager.QuestionBlock();
        block.toggleGroup = new GameObject("Group").AddComponent<ToggleGroup>();
        manager.questions.Add(block);
        return labels.Select(label =>
        {
            Toggle toggle = new GameObject(label).AddComponent<Toggle>();
            toggle.group = block.toggleGroup;
            GameObject text = new GameObject("Label");
            text.transform.SetParent(toggle.transform);
            text.AddComponent<TextMeshProUGUI>().text = label;
            return toggle;
        }).ToArray();
    }

    [Fact]
    public void TreeToggleHidesTreesInThinFogAndShowsThemInThickerFog()
    {
        Terrain terrain = new GameObject("Terrain").AddComponent<Terrain>();
        TerrainTreeToggle toggle = new GameObject("Trees").AddComponent<TerrainTreeToggle>();
        // Adding the toggle enables it at once, which hides trees and thins the fog to 0.0001.
        Assert.Equal((false, 0.0001f), (terrain.drawTreesAndFoliage, RenderSettings.fogDensity));
        toggle.enabled = false;
        Assert.Equal((true, 0.0005f), (terrain.drawTreesAndFoliage, RenderSettings.fogDensity));
    }

    [Fact]
    public void AnnotationsSortByIdThenOrdinalHeadline()
    {
        SceneAnnotation[] notes = new[] { (2, "a"), (1, "b"), (1, "B") }.Select(n =>
        {
            SceneAnnotation note = new GameObject("Note").AddComponent<SceneAnnotation>();
            (note.id, note.headline) = n;
            return note;
        }).ToArray();
        Array.Sort(notes);
        // Ordinal order puts 'B' (66) before 'b' (98), so the two id-1 notes sort as B then b, and
        // id 2 comes last.
        Assert.Equal(new[] { "1B", "1b", "2a" }, notes.Select(n => n.id + n.headline));
    }

    [Fact]
    public void SavedRunsLoadBackInOrderBesideAssetsUntilDeleted()
    {
        SaveManager.SaveNewRun(new PlayerData { userID = 1 });
        SaveManager.SaveNewRun(new PlayerData { userID = 2, color = Color.cyan });
        // The save file sits in the folder above Assets.
        Assert.True(File.Exists(Path.Combine(Path.GetDirectoryName(Application.dataPath), "playerData.json")));
        List<PlayerData> runs = SaveManager.LoadAll().runs;
        Assert.Equal(new[] { 1, 2 }, runs.Select(r => r.userID));
        // Runs load back in save order, and each keeps its colour.
        Assert.Equal(Color.cyan, runs[1].color);

        SaveManager.DeleteAllSaves();
        Assert.Empty(SaveManager.LoadAll().runs);
    }
}
