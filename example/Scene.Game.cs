using System.Collections.Generic;
using UnityEngine;

public static partial class Scene
{
    /// <summary>
    /// The road events' managers; BuildEvents fills it, GamePlay runs them.
    /// </summary>
    static readonly List<RoadEventManagerAbstract> roadEvents = new List<RoadEventManagerAbstract>();

    /// <summary>
    /// GamePlay with the road, the player camera, the traffic spawn grid and the traffic cars.
    /// </summary>
    static void BuildGame()
    {
        roadEvents.Clear();
        GameObjectPool.capacity = 20;
        var gamePlay = Add<GamePlay>("GamePlay");
        Set(Add<Road>("Road"), "_laneWidth", 4f);
        var camera = Obj("PlayerCamera", null, typeof(Camera), typeof(PlayerCamera));
        Set(gamePlay, "_playerCamera", camera.GetComponent<PlayerCamera>());
        Set(gamePlay, "_trafficSpawnGrid", Add<UniformSpawnGrid>("TrafficSpawnGrid"));
        Set(gamePlay, "_trafficPrefabs", new List<Traffic> { TrafficCar("Sedan", 15), TrafficCar("Van", 12), TrafficCar("Bus", 10) });
        Set(gamePlay, "_trafficCount", 10);
        Set(gamePlay, "_trafficDistance", 150f);
        Set(gamePlay, "_roadEvents", roadEvents);
        Set(gamePlay, "_delayBetweenRoadEvents", 5f);
    }

    static Traffic TrafficCar(string name, float speed)
    {
        var car = Obj(name, null, typeof(Rigidbody), typeof(BoxCollider), typeof(CarController), typeof(Traffic));
        car.GetComponent<BoxCollider>().size = new Vector3(2, 1.5f, 4);
        car.GetComponent<CarController>().Speed = speed;
        return Prefab(car.GetComponent<Traffic>());
    }
}
