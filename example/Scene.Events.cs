/*
 * Builds the road event side of the scene: the systems the events act on (road renderer,
 * environment manager with a 'City' settings asset, location render settings, skyplane and warning
 * widget) and five event managers. Each manager is made by Event, which registers it in roadEvents
 * for GamePlay. Tank builds the prefabs shared by the tank and galaxy events, Duck builds the duck
 * prefabs, and every manager's fields are filled by name through Set. The City settings object is
 * reused as the muffin event's only environment option.
 */
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityEngine.Audio;

public static partial class Scene
{
    /// <summary>
    /// The five road event managers with their prefabs, and what they drive: the road renderer,
    /// the environment, the location's render settings, the skyplane and the warning widget.
    /// </summary>
    static void BuildEvents()
    {
        Add<RoadRenderer>("RoadRenderer");
        var city = ScriptableObject.CreateInstance<EnvironmentSettings>();
        city.name = "City";
        Set(Add<EnvironmentManager>("EnvironmentManager"), "_currentSettings", city);
        var render = Add<LocationRenderSettings>("LocationRenderSettings");
        render.fogColor = new Color(0.6f, 0.7f, 0.8f, 1);
        render.verticalFogColor = new Color(0.9f, 0.8f, 0.7f, 1);
        Set(Add<Skyplane>("Skyplane"), "_heightOffset", 10f);

        var widget = Add<WidgetWarning>("WidgetWarning");
        var warnings = new List<GameObject>();
        foreach (var type in new[] { "Tank", "Galaxy", "Ducks", "Pill", "Muffin" })
        {
            // One label per event, e.g. 'TankWarning' reading 'Warning: tank ahead!', starts
            // deactivated; the array keeps the order Tank, Galaxy, Ducks, Pill, Muffin.
            warnings.Add(Label(type + "Warning", widget.transform, "Warning: " + type.ToLower() + " ahead!").gameObject);
            warnings[warnings.Count - 1].SetActive(false);
        }
        Set(widget, "_warnings", warnings.ToArray());
        Set(widget, "_showSeconds", 2f);

        var tank = Event<TankRoadEventManager>("TankRoadEvent");
        Set(tank, "_tankPrefab", Tank<TankController>("Tank", 150));
        Set(tank, "_tankSpeedPercentOfPlayerSpeed", 0.5f);
        Set(tank, "_tankSpawnShiftByZ", 140f);
        Set(tank, "_delayBetweenWarningShowAndTankSpawnSecondsMin", 1f);
        Set(tank, "_delayBetweenWarningShowAndTankSpawnSecondsMax", 2f);
        var effect = Obj("TankLaneEffect", null, typeof(RoadLaneEffect), typeof(Animator), typeof(TankRoadLaneEffectAnimationController));
        // The lane effect's animator sends onAnimationShowComplete when 'On' becomes true and
        // onAnimationHidecomplete when it becomes false.
        effect.GetComponent<Animator>().events = new List<AnimatorEvent>
        {
            new AnimatorEvent { parameter = "On", value = true, message = "onAnimationShowComplete" },
            new AnimatorEvent { parameter = "On", value = false, message = "onAnimationHidecomplete" },
        };
        Set(effect.GetComponent<TankRoadLaneEffectAnimationController>(), "_animator", effect.GetComponent<Animator>());
        Set(tank, "_roadLineEffectPrefab", Prefab(effect.GetComponent<RoadLaneEffect>()));

        var galaxy = Event<GalaxyRoadEventManager>("GalaxyRoadEvent");
        // The galaxy event reuses Tank with a GalaxyController and a max distance of 100 instead
        // of the tank's 150.
        var galaxyTank = Tank<GalaxyController>("Galaxy", 100);
        var boom = Obj("GalaxyBoom");
        // The tank faces back along the road: a local offset of -z puts the blast ahead of it.
        boom.transform.localPosition = new Vector3(0, 0, -120);
        Set(galaxyTank, "boomPrefab", Prefab(boom));
        Set(galaxyTank, "boomRadius", 60f);
        Set(galaxyTank, "_boomCameraShake", new PlayerCameraShake { timeMin = 1, amplitude = 0.5f });
        Set(galaxy, "galaxyPrefab", galaxyTank);
        Set(galaxy, "_tankSpeedPercentOfPlayerSpeed", 0.5f);
        Set(galaxy, "_tankSpawnShiftByZ", 90f);

        var ducks = Event<DucksRoadEventManager>("DucksRoadEvent");
        Set(ducks, "duckPrefabs", new List<DuckController> { Duck("Duck"), Duck("Duckling") });
        // The values are converted to the anti-cheat library's ObscuredVector2 and ObscuredFloat
        // before Set, rather than passed as plain Vector2 or float.
        Set(ducks, "distanceEvent", (ObscuredVector2)new Vector2(60, 120));
        Set(ducks, "distanceToNextSpawn", (ObscuredVector2)new Vector2(5, 15));
        Set(ducks, "distanceOffset", (ObscuredFloat)100f);
        Set(ducks, "distanceToDestroy", (ObscuredFloat)10f);

        // The pill event gets no settings beyond what Event gives every manager.
        Event<PillRoadEventManager>("PillRoadEvent");

        var muffin = Event<MagicMuffinEventManager>("MagicMuffinEvent");
        var collectible = Add<Collectible>("Muffin");
        collectible.gameObject.AddComponent<BoxCollider>().size = new Vector3(1.5f, 1.5f, 1.5f);
        Set(muffin, "muffinPrefab", Prefab(collectible));
        var anim = Add<MagicMuffinEventAnim>("MagicMuffinEffect");
        Set(anim, "animation", anim.gameObject.AddComponent<Animation>());
        anim.GetComponent<Animation>().length = 6;
        Set(muffin, "effectAnim", anim);
        Set(muffin, "audioMixer", new AudioMixerGroup { name = "MagicMuffinMixer" });
        Set(muffin, "avaibleEnvironmentSettings", new List<EnvironmentSettings> { city });
        Set(muffin, "spawnMuffinDistance", (ObscuredFloat)120f);
    }

    static T Event<T>(string name) where T : RoadEventManagerAbstract
    {
        var manager = Add<T>(name);
        // Every manager gets a 2 second delay after its warning and joins roadEvents in build
        // order: tank, galaxy, ducks, pill, muffin.
        Set(manager, "_delayAfterWarning", 2f);
        roadEvents.Add(manager);
        return manager;
    }

    /// <summary>
    /// A tank that is removed (or blows up) this far from the player car.
    /// </summary>
    static T Tank<T>(string name, float maxDistance) where T : TankController
    {
        // Tanks carry a CarController like the cars, with a larger 3 x 2.5 x 6 collider and a Body
        // child holding a MeshRenderer.
        var tank = Obj(name, null, typeof(Rigidbody), typeof(BoxCollider), typeof(CarController), typeof(T)).GetComponent<T>();
        tank.GetComponent<BoxCollider>().size = new Vector3(3, 2.5f, 6);
        Obj(name + "Body", tank.transform, typeof(MeshRenderer));
        Set(tank, "_maxDistanceBetweenPlayer", maxDistance);
        Set(tank, "_cameraShake", new PlayerCameraShake { timeMin = 0.5f, amplitude = 0.1f });
        Set(tank, "_delayBeetwenManeurMinSeconds", 0.8f);
        Set(tank, "_delayBeetwenManeurMaxSeconds", 1.5f);
        Set(tank, "_velocityForwardMultipler", 0.5f);
        Set(tank, "_velocityUpMultipler", 0.3f);
        Set(tank, "_velocitySideMultipler", 12f);
        Set(tank, "_addingAngleOnZ", 15f);
        Set(tank, "_delaySecondsBetwwenTankSpawnAndTankPassSfx", 2f);
        // The audio source template becomes its own prefab, and each tank gets two hit clips.
        Set(tank, "audioSourcePrefab", Prefab(Obj(name + "Audio", null, typeof(AudioSource))));
        Set(tank, "carHitClips", new[] { new AudioClip("CarHit1"), new AudioClip("CarHit2") });
        return Prefab(tank);
    }

    /// <summary>
    /// Ducks differ only in name, so 'Duck' and 'Duckling' get identical animator, jump time and
    /// jump distance settings.
    /// </summary>
    static DuckController Duck(string name)
    {
        var duck = Obj(name, null, typeof(Animator), typeof(DuckController)).GetComponent<DuckController>();
        Set(duck, "_animator", duck.GetComponent<Animator>());
        Set(duck, "_jumpTime", 0.4f);
        Set(duck, "_jumpDistance", 2f);
        return Prefab(duck);
    }
}
