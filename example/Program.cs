// The Unity player's part, since scenes are not written here: builds the one scene in code with
// the scripts of src/, then runs its frames on the commands typed, one a line, until input ends.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

// The ground is a 100 × 1 × 100 box centred at y -0.5, so its top is at y 0; layer 8 is the bit
// that the ground mask below selects.
GameObject ground = new GameObject("Ground") { layer = 8 };
ground.transform.localPosition = new Vector3(0, -0.5f, 0);
ground.transform.localScale = new Vector3(100, 1, 100);
ground.AddComponent<Collider>();

GameObject player = new GameObject("Player");
player.transform.localPosition = new Vector3(0, 1, 0);
PlayerMovement movement = player.AddComponent<PlayerMovement>();
movement.controller = player.AddComponent<CharacterController>();
// 1 << 8 = 256 sets only the ground's layer bit, while the cubes and every other object stay on
// layer 0, outside the mask.
movement.groundMask = 1 << ground.layer;
movement.groundCheck = new GameObject("GroundCheck").transform;
movement.groundCheck.SetParent(player.transform);
// With the player at y 1, this offset puts the check at world y 0, level with the ground's top.
movement.groundCheck.localPosition = new Vector3(0, -1, 0);
GameObject view = new GameObject("Main Camera");
view.transform.SetParent(player.transform);
// The view sits at world y 1.6, the height of every cube, so looking level along a cube's bearing
// aims at its middle.
view.transform.localPosition = new Vector3(0, 0.6f, 0);
view.AddComponent<Camera>();
view.AddComponent<MouseMovement>();

// Twelve cubes at eye height, every 30° around the player, Cube0 straight ahead.
GameObject[] cubes = Enumerable.Range(0, 12).Select(i =>
{
    GameObject cube = new GameObject("Cube" + i);
    // Rotating (0, 0, 5) by 30·i degrees about y spreads the cubes on a circle of radius 5: i = 3
    // gives (5, 0, 0), so Cube3 stands at (5, 1.6, 0), to the player's right.
    cube.transform.localPosition = Quaternion.Euler(0, 30 * i, 0) * new Vector3(0, 0, 5) + new Vector3(0, 1.6f, 0);
    cube.AddComponent<Renderer>();
    cube.AddComponent<Collider>();
    return cube;
}).ToArray();

GameTimer timer = new GameObject("GameTimer").AddComponent<GameTimer>();
// The second argument sets the user ID, 1 when absent: arguments particle 4 give user 4.
timer.userID = args.Length > 1 ? int.Parse(args[1]) : 1;
GameObject cueManager = new GameObject("CueManager");
// Only a first argument of exactly particle picks the particle cue; no arguments or any other word
// give the sphere highlight.
if (args.Length > 0 && args[0] == "particle")
{
    ParticleCueManager particles = cueManager.AddComponent<ParticleCueManager>();
    particles.objectsToHighlight = cubes;
    particles.ParticleCue = new GameObject("ParticleCue").AddComponent<ParticleSystem>();
}
else
{
    SphereCueManager highlight = cueManager.AddComponent<SphereCueManager>();
    highlight.objectsToHighlight = cubes;
    highlight.highlightMaterial = new Material(Shader.Find("Overlay"));
}

GameObject sphere = new GameObject("GlowSphere");
sphere.transform.localPosition = new Vector3(0, 4, 10);
sphere.AddComponent<Renderer>();
sphere.AddComponent<NewBehaviourScript>();
new GameObject("Terrain").AddComponent<Terrain>();
new GameObject("TreeToggle").AddComponent<TerrainTreeToggle>();

// Two questions, each a toggle group of answers Q1A1 to Q1A5 labelled 1 to 5, and a Submit button.
QuestionManager questionnaire = new GameObject("Questionnaire").AddComponent<QuestionManager>();
questionnaire.questions = new List<QuestionManager.QuestionBlock>();
questionnaire.submitButton = new GameObject("Submit").AddComponent<Button>();
for (int q = 1; q <= 2; q++)
{
    QuestionManager.QuestionBlock block = new QuestionManager.QuestionBlock();
    block.questionText = "Question " + q;
    block.toggleGroup = new GameObject("Q" + q).AddComponent<ToggleGroup>();
    questionnaire.questions.Add(block);
    for (int answer = 1; answer <= 5; answer++)
    {
        // This name, such as Q2A4, is what the click command looks up; the Label child holds the
        // answer number.
        Toggle toggle = new GameObject($"Q{q}A{answer}").AddComponent<Toggle>();
        toggle.group = block.toggleGroup;
        GameObject label = new GameObject("Label");
        label.transform.SetParent(toggle.transform);
        label.AddComponent<TextMeshProUGUI>().text = answer.ToString();
    }
}

// The first frame starts the scripts, as the scene opens.
Host.Frame();
string line;
while ((line = Console.ReadLine()) != null)
{
    // RemoveEmptyEntries drops repeated spaces, so a blank line gives no words and FirstOrDefault
    // gives null, which the first case skips.
    string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
    // Everything after the command is rejoined with single spaces, so a name with a space such as
    // Main Camera can be given.
    string name = string.Join(" ", words.Skip(1));
    GameObject target = GameObject.Find(name);
    switch (words.FirstOrDefault())
    {
        case null:
            break;
        case "wait":
            // Runs Math.Round(S × 60) frames at the default rate: wait 0.5 runs 30 frames, wait
            // 0.005 none. InvariantCulture makes the decimal separator a dot on any machine.
            Host.Run(float.Parse(name, CultureInfo.InvariantCulture));
            break;
        case "axis":
            // The last word is the value and the words between it and the command form the axis
            // name: axis Mouse X 2.5 sets Mouse X to 2.5.
            Input.SetAxis(string.Join(" ", words[1..^1]), float.Parse(words[^1], CultureInfo.InvariantCulture));
            break;
        case "press":
            Input.PressButton(name);
            // One frame runs at once because Frame clears pressed buttons at its end, so the press
            // counts for exactly this frame; press Mouse0 is a click through the view.
            Host.Frame();
            break;
        // When no object has that name, the guard fails and the line falls to the default case,
        // which prints the help; click runs no frame of its own.
        case "click" when target != null:
            Toggle clicked = target.GetComponent<Toggle>();
            // Turning a toggle on turns the others of its group off, so clicking Q1A2 and then
            // Q1A4 leaves only Q1A4 on.
            if (clicked != null) clicked.isOn = true;
            target.GetComponent<Button>()?.onClick.Invoke();
            break;
        case "enable" or "disable" when target != null:
            // Only MonoBehaviour scripts change, so a Camera, Toggle or Terrain, a plain
            // Behaviour, stays as it is; OnEnable or OnDisable is sent only when the state really
            // changes.
            foreach (MonoBehaviour script in target.GetComponents<MonoBehaviour>()) script.enabled = words[0] == "enable";
            break;
        case "show":
            Show();
            break;
        default:
            Console.WriteLine("Commands: wait S | axis NAME V | press NAME | click NAME | enable NAME | disable NAME | show");
            break;
    }
}

static void Show()
{
    // GetComponent<Behaviour> gives the first Behaviour added, so the answer toggles and their
    // labels are left out, while objects with no Behaviour at all give null and are listed.
    foreach (Transform t in GameObject.FindObjectsOfType<Transform>().Where(t => t.GetComponent<Behaviour>() is not (Toggle or TextMeshProUGUI)))
    {
        string text = $"{t.gameObject.name}: at {t.position}, facing {t.forward}, scale {t.localScale}";
        Renderer renderer = t.GetComponent<Renderer>();
        ParticleSystem particles = t.GetComponent<ParticleSystem>();
        Terrain terrain = t.GetComponent<Terrain>();
        if (renderer != null) text += ", materials: " + string.Join(" + ", renderer.materials.Select(m => m.ToString()));
        if (particles != null) text += $", particles {(particles.isPlaying ? "playing" : "stopped")} on {t.parent?.gameObject.name ?? "nothing"}, colour {particles.main.startColor.color}";
        if (terrain != null) text += ", trees " + (terrain.drawTreesAndFoliage ? "on" : "off");
        Console.WriteLine(text);
    }
    Console.WriteLine("Fog density: " + RenderSettings.fogDensity);
}
