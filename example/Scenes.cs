/*
 * Builds a scene's objects in code whenever SceneManager raises sceneLoaded, and exposes them
 * through static fields that Program reads to print state and route clicks. Build first resets
 * those fields, then gives every scene an AudioManager with five sources and five named blank
 * clips. For any index but 2 it stops there and adds only a MenuManager. Scene 2 also gets the UI
 * panels, a GameManager, a player with the movement component named by Controller, a camera rig,
 * the pod and the pickups, all wired to the same five event channel assets. Controller must be set
 * before the scene is built, which Load does.
 */
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;

// Builds each scene in code when it loads, as Unity would from its scene file, wiring every field as
// the scene wires it. Art and clips are blank placeholders.
public static class Scenes
{
    /// <summary>
    /// Read by Build when scene 2 is built; Load sets it before requesting the load.
    /// </summary>
    public static string Controller = nameof(Movement);

    /// <summary>
    /// Refilled by each Build. Program prints Placed as the layout and reads Panels and Sources for
    /// the state line.
    /// </summary>
    public static readonly List<GameObject> Placed = new List<GameObject>();
    public static readonly List<GameObject> Panels = new List<GameObject>();
    public static readonly List<AudioSource> Sources = new List<AudioSource>();
    public static MenuManager Menu;
    public static UIManager UI;
    public static GameManager Game;
    public static GameObject Player;
    public static GameObject Pod;
    public static GameObject CameraRig;

    // The event channels are assets: one each, kept across scene loads.
    private static readonly VoidEventChannelSO OnPlayerDeath = ScriptableObject.CreateInstance<VoidEventChannelSO>();
    private static readonly VoidEventChannelSO OnGameOver = ScriptableObject.CreateInstance<VoidEventChannelSO>();
    private static readonly VoidEventChannelSO OnPodCreating = ScriptableObject.CreateInstance<VoidEventChannelSO>();
    private static readonly VoidEventChannelSO OnCorrectResourceCollected = ScriptableObject.CreateInstance<VoidEventChannelSO>();
    private static readonly PickupResourceEventChannelSO OnDeliveringResource = ScriptableObject.CreateInstance<PickupResourceEventChannelSO>();

    /// <summary>
    /// Runs once, before Scenes is first used, so every later scene load reaches Build.
    /// </summary>
    static Scenes()
    {
        SceneManager.sceneLoaded += (scene, mode) => Build(scene.buildIndex);
    }

    public static void Load(int index, string controller)
    {
        Controller = controller;
        SceneManager.LoadScene(index);
        // LoadScene only requests the load. The two zero-second frames let it take place and let
        // the new scene run before anything is printed, with no game time passing.
        Engine.Frame(0f);
        Engine.Frame(0f);
    }

    private static void Build(int index)
    {
        // Old references are dropped first, so a menu scene leaves UI, Game and Player null, which
        // is what Program's null checks rely on.
        Placed.Clear();
        Panels.Clear();
        Sources.Clear();
        Menu = null;
        UI = null;
        Game = null;
        Player = Pod = CameraRig = null;

        var audio = new GameObject("AudioManager").AddComponent<AudioManager>();
        // Each source object is named after the AudioManager field it fills, and Sources[^1] is
        // the source just added.
        foreach (var source in new[] { "environmentSoundEffectSource", "soundEffectSource", "walkSoundSource", "runSoundSource", "menuSource" })
        {
            Sources.Add(new GameObject(source).AddComponent<AudioSource>());
            Set(audio, source, Sources[^1]);
        }
        foreach (var clip in new[] { "CraftingStone", "CraftingWood", "CraftingWater", "PodCreation", "SpherePickedup" })
        {
            // Each clip is named after its field; Show prints that name beside a playing source.
            Set(audio, clip, new AudioClip { name = clip });
        }

        // Any index but 2 is treated as a menu scene and ends here.
        if (index != 2)
        {
            Menu = new GameObject("MenuManager").AddComponent<MenuManager>();
            Menu.audioManager = audio;
            return;
        }

        UI = new GameObject("UIManager").AddComponent<UIManager>();
        // All seven UI panels start inactive; Show lists only the active ones.
        UI.Interact = Panel("Interact", false);
        UI.InstruzioniStep1 = Panel("InstruzioniStep1", false);
        UI.InstruzioniStep2 = Panel("InstruzioniStep2", false);
        UI.InstruzioniStep3 = Panel("InstruzioniStep3", false);
        UI.GameCompletePanel = Panel("GameCompletePanel", false);
        UI.GameOverPanel = Panel("GameOverPanel", false);
        UI.PausePanel = Panel("PausePanel", false);

        Game = new GameObject("GameManager").AddComponent<GameManager>();
        Game.UIManager = UI;
        Game.OnPlayerDeath = OnPlayerDeath;
        Game.OnGameOver = OnGameOver;
        Game.OnPodCreating = OnPodCreating;
        Game.OnCorrectResourceCollected = OnCorrectResourceCollected;
        Game.OnDeliveringResource = OnDeliveringResource;

        // Radius 0 gives the player no collider from Place. Each controller branch below adds its
        // own, except the ThirdPersonMovement branch.
        Player = Place("Player", Vector3.zero, "Player", 0f);
        // One PlayerInputEvents on the player feeds the UI, camera rotation and camera zoom alike.
        var input = Player.AddComponent<PlayerInputEvents>();
        UI._inputActions = input;
        // This animator holds the flags that Show reports under anim.
        var animator = Player.AddComponent<Animator>();

        // The camera rig sits at (-7, 6, 7), pitched down 30 degrees and turned 45 degrees; radius
        // 0 gives it no collider.
        CameraRig = Place("CameraRig", new Vector3(-7f, 6f, 7f), "MainCamera", 0f);
        CameraRig.transform.rotation = Quaternion.Euler(30f, 45f, 0f);
        CameraRig.AddComponent<Camera>();
        CameraRig.AddComponent<CameraFollowPlayer>().player = Player.transform;
        CameraRig.AddComponent<CameraRotation>()._inputActions = input;
        CameraRig.AddComponent<CameraZoom>()._inputActions = input;

        if (Controller == nameof(ThirdPersonMovement))
        {
            var movement = Player.AddComponent<ThirdPersonMovement>();
            // Set by reflection, as a scene file would set a serialized field.
            Set(movement, "cameraTransform", CameraRig.transform);
            movement.audioManager = audio;
            movement.OnPlayerDeath = OnPlayerDeath;
            movement.OnGameOver = OnGameOver;
        }
        else if (Controller == nameof(PlayerMovement))
        {
            Player.AddComponent<CharacterController>();
            // Mask 1 selects only layer 0.
            Player.AddComponent<PlayerMovement>().GroundLayers = 1;
        }
        else
        {
            // Movement is used for the default Controller and for any value not matched above.
            var body = Player.AddComponent<Rigidbody>();
            body.mass = 60f;
            Player.AddComponent<SphereCollider>();
            var movement = Player.AddComponent<Movement>();
            // _rb points at the Rigidbody added just above.
            Set(movement, "_rb", body);
            // PlayerAnimation drives the same animator that Show reads.
            movement.Animation = Player.AddComponent<PlayerAnimation>();
            movement.Animation.anim = animator;
            movement.audioManager = audio;
            movement.OnPlayerDeath = OnPlayerDeath;
            movement.OnGameOver = OnGameOver;
        }

        var health = Player.AddComponent<Health>();
        // The same OnPlayerDeath asset also goes to GameManager, PlayerManager and the Movement or
        // ThirdPersonMovement component.
        health.OnPlayerDeath = OnPlayerDeath;
        var healthManager = Player.AddComponent<HealthManager>();
        healthManager.audioManager = audio;
        healthManager.UIManager = UI;
        // The four Linea panels start active, unlike the UI panels.
        healthManager.Linea1 = Panel("Linea1", true);
        healthManager.Linea2 = Panel("Linea2", true);
        healthManager.Linea3 = Panel("Linea3", true);
        healthManager.Linea4 = Panel("Linea4", true);
        var resources = Player.AddComponent<ResourcesManager>();
        resources.UIManager = UI;
        resources.GameManager = Game;
        resources.AudioManager = audio;
        resources.OnPodCreating = OnPodCreating;
        resources.OnDeliveringResource = OnDeliveringResource;
        resources.OnCorrectResourceCollected = OnCorrectResourceCollected;
        Player.AddComponent<PlayerManager>().OnPlayerDeath = OnPlayerDeath;

        // The pod has its own animator, whose flags Show reports under pod.
        Pod = Place("Pod", new Vector3(4f, 0f, 4f), "Pod", 1.5f);
        Pod.AddComponent<Animator>();
        var pod = Pod.AddComponent<Pod>();
        pod.uIManager = UI;
        pod.audioManager = audio;
        pod.OnPodCreating = OnPodCreating;
        pod.OnDeliveringResource = OnDeliveringResource;
        Place("PodTable", new Vector3(6f, 0f, 0f), "PodTable", 1f);

        // The pickups all keep the Untagged tag and differ only by Resource.Type.
        Place("Roccia", new Vector3(4f, 0f, -4f), "Untagged", 1f).AddComponent<Resource>().Type = ResourceTypes.Roccia;
        Place("Acqua", new Vector3(0f, 0f, -6f), "Untagged", 1f).AddComponent<Resource>().Type = ResourceTypes.Acqua;
        Place("Pianta", new Vector3(-4f, 0f, -4f), "Untagged", 1f).AddComponent<Resource>().Type = ResourceTypes.Pianta;
        Place("SafeZone", new Vector3(-6f, 0f, 0f), "SafeZone", 2f);
        var sphere = Place("EnergySphere", new Vector3(-4f, 0f, 4f), "EnergySphere", 0.5f);
        var collectable = sphere.AddComponent<Collectable>();
        collectable.meshRenderer = sphere.AddComponent<MeshRenderer>();
        // The glow renderer sits on a separate object that Place never sees, so it is not listed
        // in Placed.
        collectable.meshRendererChild = new GameObject("EnergySphereGlow").AddComponent<MeshRenderer>();
        // This is found because Place added a SphereCollider for the radius of 0.5.
        collectable.sphereCollider = sphere.GetComponent<SphereCollider>();
        Place("WaterInfect", new Vector3(0f, 0f, 6f), "WaterInfect", 1.5f);
    }

    /// <summary>
    /// Creates a tagged object at the given position. A positive radius adds a SphereCollider of
    /// that size, and zero adds none. The order of calls is the order the layout prints.
    /// </summary>
    private static GameObject Place(string name, Vector3 position, string tag, float radius)
    {
        var placed = new GameObject(name) { tag = tag };
        placed.transform.position = position;
        if (radius > 0f) placed.AddComponent<SphereCollider>().radius = radius;
        Placed.Add(placed);
        return placed;
    }

    /// <summary>
    /// Panels go to Panels, not Placed, so they never appear in the layout; each takes its active
    /// state before being returned.
    /// </summary>
    private static GameObject Panel(string name, bool active)
    {
        var panel = new GameObject(name);
        panel.SetActive(active);
        Panels.Add(panel);
        return panel;
    }

    // The scene file sets [SerializeField] private fields; here reflection does.
    private static void Set(object target, string field, object value)
    {
        // Finds public or non-public instance fields on the target's type. A misspelled name makes
        // GetField return null, and the call then throws NullReferenceException.
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, value);
    }
}
