/*
 * Keeps the player's donuts, score totals, car choice, unlocked cars and language, read from
 * PlayerPrefs once on Awake. Values with no saved key fall back to the inspector's start donuts
 * and start cars. Each method that changes a value calls Save, which rewrites every key at once.
 * Unlocked car names are stored as one comma-joined string, and the language as the integer of its
 * enum value.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The player's saved state: donuts, cars, scores and the chosen language, kept in PlayerPrefs.
/// </summary>
public class PlayerProfile : SingletonMonoBehaviour<PlayerProfile>
{
    [SerializeField]
    private int _startDonuts;

    [SerializeField]
    private List<string> _startCars = new List<string>();

    private int _donuts;
    private int _topScore;
    private int _totalScore;
    private string _selectedCar;
    private bool _useRandomCar;
    private List<string> _unlockedCars = new List<string>();

    public int Donuts { get { return _donuts; } }
    public int TopScore { get { return _topScore; } }
    public int TotalScore { get { return _totalScore; } }
    public string SelectedCar { get { return _selectedCar; } }
    public bool useRandomCar { get { return _useRandomCar; } }
    public int UnlockedCarCount { get { return _unlockedCars.Count; } }

    private void Awake()
    {
        Load();
    }

    private void Load()
    {
        // The start donuts are used only when no donut count has been saved yet.
        _donuts = PlayerPrefs.GetInt("Donuts", _startDonuts);
        _topScore = PlayerPrefs.GetInt("TopScore", 0);
        _totalScore = PlayerPrefs.GetInt("TotalScore", 0);
        _useRandomCar = PlayerPrefs.GetInt("UseRandomCar", 0) == 1;
        // Once any list has been saved, it replaces the start cars entirely.
        _unlockedCars = PlayerPrefs.HasKey("UnlockedCars")
            ? new List<string>(PlayerPrefs.GetString("UnlockedCars").Split(','))
            : new List<string>(_startCars);
        // With no saved selection, the first unlocked car is chosen, or an empty name when none is
        // unlocked.
        _selectedCar = PlayerPrefs.GetString("SelectedCar", _unlockedCars.Count > 0 ? _unlockedCars[0] : string.Empty);
        // The saved language is applied only if LocaleContainer has already woken when this runs.
        if (PlayerPrefs.HasKey("Language") && LocaleContainer.Instance)
        {
            LocaleContainer.Instance.SelectLang((LocaleContainer.Lang)PlayerPrefs.GetInt("Language"));
        }
    }

    public void Save()
    {
        PlayerPrefs.SetInt("Donuts", _donuts);
        PlayerPrefs.SetInt("TopScore", _topScore);
        PlayerPrefs.SetInt("TotalScore", _totalScore);
        PlayerPrefs.SetInt("UseRandomCar", _useRandomCar ? 1 : 0);
        // Load splits this string on commas to rebuild the list.
        PlayerPrefs.SetString("UnlockedCars", string.Join(",", _unlockedCars.ToArray()));
        PlayerPrefs.SetString("SelectedCar", _selectedCar);
        if (LocaleContainer.Instance)
        {
            PlayerPrefs.SetInt("Language", (int)LocaleContainer.Instance.Current);
        }
        // Writes the changed keys to storage now rather than at quit.
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Adds a finished run: the total grows by the score and the top takes it when it is higher.
    /// Returns whether it beat the top score.
    /// </summary>
    public bool AddScore(int score)
    {
        _totalScore += score;
        // Strictly greater, so with a top of 120 a score of 120 returns false but still adds 120
        // to the total.
        bool isBest = score > _topScore;
        if (isBest)
        {
            _topScore = score;
        }
        Save();
        return isBest;
    }

    public void ChangeDonuts(int delta)
    {
        // A negative delta spends donuts.
        _donuts += delta;
        Save();
    }

    public void SelectCar(string carName)
    {
        // The name is stored as given, and GamePlay.Restart looks it up by name in the library.
        _selectedCar = carName;
        Save();
    }

    public void UseRandomCar(bool use)
    {
        _useRandomCar = use;
        Save();
    }

    /// <summary>
    /// A car is locked until it is unlocked.
    /// </summary>
    public bool IsCarLocked(string carName)
    {
        return !_unlockedCars.Contains(carName);
    }

    public void UnlockCar(string carName)
    {
        // Unlocking a car that is already unlocked changes nothing and skips the save.
        if (!_unlockedCars.Contains(carName))
        {
            _unlockedCars.Add(carName);
            Save();
        }
    }

    /// <summary>
    /// The library's cars still locked, which a prize can open.
    /// </summary>
    public int NumLockedCarsForQuiz()
    {
        // Only cars in the library are counted, so saved names missing from the library never
        // count.
        return PlayerCarLibrary.instance.Cars.FindAll(a => IsCarLocked(a.name)).Count;
    }
}
