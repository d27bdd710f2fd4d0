using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The game's cars: their prefabs, in store order.
/// </summary>
public class PlayerCarLibrary : SingletonMonoBehaviour<PlayerCarLibrary>
{
    [SerializeField]
    private List<PlayerCar> _cars = new List<PlayerCar>();

    public List<PlayerCar> CarsPrefabs
    {
        get { return _cars; }
    }

    public List<PlayerCar> Cars
    {
        get { return _cars; }
    }

    /// <summary>
    /// Null when the library has no car of that name.
    /// </summary>
    public PlayerCar.IndicatorValues GetIndicatorValues(string carName)
    {
        var car = _cars.Find(a => a.name == carName);
        return car != null ? car.indicatorValues : null;
    }
}
