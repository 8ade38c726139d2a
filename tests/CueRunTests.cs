/*
 * Drives whole cue runs of the highlight and particle managers together with GameTimer through
 * Host frames, clicking by moving a bare camera in front of a box and pressing Mouse0, then checks
 * the cue shown, the click and miss counts and the single run saved through SaveManager. The
 * constructor builds the timer and the camera, each test then adds its boxes and manager, and the
 * test's first Host.Frame starts them all. A third test gives each manager two objects and expects
 * warnings, no cue and no saved run.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Whole cue runs through the real managers and GameTimer, with clicks through the view.
/// </summary>
public class CueRunTests : SceneTest
{
    private readonly GameTimer timer;
    /// <summary>
    /// The camera's transform; as the only Camera, it is what Camera.main finds, so moving it aims
    /// the timer's ray.
    /// </summary>
    private readonly Transform view;

    public CueRunTests()
    {
        timer = new GameObject("GameTimer").AddComponent<GameTimer>();
        timer.userID = 7;
        timer.currentCueColor = Color.cyan;
        // The cue colour and alpha that the assertions below expect to reach the shown cue and the
        // saved run.
        timer.alpha = 0.25f;
        view = new GameObject("Camera").AddComponent<Camera>().transform;
    }

    // A row of boxes, 3 apart, 5 ahead of the view.
    private static GameObject[] Boxes(int count) => Enumerable.Range(0, count).Select(i =>
    {
        GameObject box = new GameObject("Box" + i);
        // Unit boxes at x 0, 3, 6 and on, all at z 5; the gap of 3 keeps a ray along z at one
        // box's x clear of its neighbours.
        box.transform.localPosition = new Vector3(3 * i, 0, 5);
        box.AddComponent<Renderer>();
        box.AddComponent<Collider>();
        return box;
    }).ToArray();

    private void Click(GameObject target)
    {
        // The view goes 3 in front of the target, looking along +z: for Box2 at (6, 0, 5) it
        // stands at (6, 0, 2), and the ray enters the box 2.5 ahead.
        view.localPosition = target.transform.position - new Vector3(0, 0, 3);
        Input.PressButton("Mouse0");
        // Mouse0 is down for this one frame, in which GameTimer's Update counts the click.
        Host.Frame();
    }

    [Fact]
    public void HighlightRunCuesNMinusTwoCountsClicksAndMissesAndSavesOnce()
    {
        GameObject[] boxes = Boxes(5);
        SphereCueManager manager = new GameObject("Cues").AddComponent<SphereCueManager>();
        manager.objectsToHighlight = boxes;
        manager.highlightMaterial = new Material(Shader.Find("Overlay"));
        Host.Frame();
        GameObject first = boxes.Single(manager.IsCueOnObject);
        // The first cue appears on the first frame as a second material whose overlay colour is
        // the timer's cyan at alpha 0.25.
        Assert.Equal(new Color(0, 1, 1, 0.25f), first.GetComponent<Renderer>().materials[1].GetColor("_OverlayColor"));

        Click(boxes.First(b => b != first));
        Click(first);
        Assert.Single(first.GetComponent<Renderer>().materials);
        Host.Run(0.25f);
        GameObject second = boxes.Single(manager.IsCueOnObject);
        Assert.NotEqual(first, second);
        Host.Run(5.2f); // left alone: missed, and the third cue is shown
        Assert.Single(second.GetComponent<Renderer>().materials);
        Assert.Contains(boxes.Except(new[] { first, second }), manager.IsCueOnObject);
        Host.Run(5.5f); // the last cue is missed too, and the run ends
        Assert.Single(SaveManager.LoadAll().runs);
        timer.EndRun(); // a second end saves nothing

        PlayerData run = Assert.Single(SaveManager.LoadAll().runs);
        // Five boxes give three cues: one clicked and two left to time out, while the two clicks
        // split into one wrong and one correct.
        Assert.Equal(("Highlight", 7, 1, 1, 2, 2), (run.cueType, run.userID, run.correctClicks, run.wrongClicks, run.totalClicks, run.missedObjects));
        Assert.Equal((Color.cyan, 0.25f), (run.color, run.transparencyLevel));
        // The frames after the timer's start add up to 659, just under 11 s, so the run's end
        // within the final 5.5 s keeps the time inside this range.
        Assert.InRange(run.completionTime, 10f, 11f);
    }

    [Fact]
    public void ParticleRunPlaysOnTheCuedObjectStopsOnTimeoutAndSaves()
    {
        GameObject[] boxes = Boxes(4);
        foreach (GameObject box in boxes) box.transform.localScale = new Vector3(2, 1, 0.5f);
        ParticleCueManager manager = new GameObject("Cues").AddComponent<ParticleCueManager>();
        manager.objectsToHighlight = boxes;
        ParticleSystem particles = manager.ParticleCue = new GameObject("Particles").AddComponent<ParticleSystem>();
        Host.Frame();
        Transform cued = boxes.Single(manager.IsCueOnObject).transform;
        Assert.Same(cued, particles.transform.parent);
        Near(cued.position, particles.transform.position);
        Near(new Vector3(3, 3, 3), particles.transform.localScale);
        Assert.Equal(new Color(0, 1, 1, 0.25f), particles.main.startColor.color);
        Assert.True(particles.isPlaying);

        Host.Run(5.1f); // timed out, the next cue not yet shown
        Assert.False(particles.isPlaying);
        // The box lost its cue at the timeout, so this click counts as wrong.
        Click(cued.gameObject); // no longer cued: a wrong click
        Host.Run(5.5f); // the second and last cue times out too

        PlayerData run = Assert.Single(SaveManager.LoadAll().runs);
        // Four boxes give two cues, and both time out.
        Assert.Equal(("Particle", 2, 0, 1), (run.cueType, run.missedObjects, run.correctClicks, run.wrongClicks));
    }

    [Fact]
    public void ManagersGivenTwoObjectsWarnAndCueNothing()
    {
        StringWriter log = new StringWriter();
        // Debug.Log and LogWarning write to the console here, so redirecting it captures the
        // managers' warnings.
        Console.SetOut(log);
        GameObject[] boxes = Boxes(2);
        SphereCueManager highlight = new GameObject("Highlight").AddComponent<SphereCueManager>();
        highlight.objectsToHighlight = boxes;
        ParticleCueManager particle = new GameObject("Particle").AddComponent<ParticleCueManager>();
        particle.objectsToHighlight = boxes;
        particle.ParticleCue = new GameObject("Particles").AddComponent<ParticleSystem>();
        // Six seconds outlast the 5-second cue timeouts of the tests above, so a cue or a saved
        // run would have shown by now.
        Host.Run(6);

        Assert.Contains("No objects assigned to SphereCueManager!", log.ToString());
        Assert.Contains("No objects assigned to ParticleCueManager!", log.ToString());
        Assert.DoesNotContain(boxes, b => highlight.IsCueOnObject(b) || particle.IsCueOnObject(b));
        Assert.All(boxes, b => Assert.Single(b.GetComponent<Renderer>().materials));
        Assert.False(particle.ParticleCue.isPlaying);
        Assert.Empty(SaveManager.LoadAll().runs);
    }
}
