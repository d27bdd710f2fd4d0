using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The 3D view of a car screen: its camera, the pivot the cars are laid out around, and the list
/// of shown items (the library's cars and any added items), all children of this object.
/// </summary>
public class CarCameraUI : MonoBehaviour
{
    public enum ScreenType
    {
        CarSelectedScreen
    }

    /// <summary>
    /// The shown items in order: the added items first, then the library's cars instantiated with
    /// their library names.
    /// </summary>
    public class CarList
    {
        private readonly Transform _parent;
        private readonly List<GameObject> _items = new List<GameObject>();
        private readonly List<GameObject> _cars = new List<GameObject>();

        public CarList(Transform parent)
        {
            _parent = parent;
        }

        public int instantiatedListCount
        {
            get { return _items.Count; }
        }

        public void AddItemToInstantiatedList(GameObject item)
        {
            item.transform.SetParent(_parent, false);
            _items.Add(item);
        }

        public void InstantiateAllCars()
        {
            foreach (var prefab in PlayerCarLibrary.instance.CarsPrefabs)
            {
                var car = Object.Instantiate(prefab.gameObject);
                car.name = prefab.name;
                _cars.Add(car);
                AddItemToInstantiatedList(car);
            }
        }

        public GameObject GetCarFromInstantiatedList(int index)
        {
            return _items[index];
        }

        public void SetVisibleList(bool visible)
        {
            foreach (var item in _items)
            {
                item.SetActive(visible);
            }
        }

        public void SetVisibleItem(GameObject item, bool visible)
        {
            item.SetActive(visible);
        }

        /// <summary>
        /// Destroys the instantiated cars and forgets the added items.
        /// </summary>
        public void Clear()
        {
            foreach (var car in _cars)
            {
                Object.Destroy(car);
            }
            _cars.Clear();
            _items.Clear();
        }
    }

    [SerializeField]
    private ScreenType _screenType;

    [SerializeField]
    private Camera _camera;

    [SerializeField]
    private Transform _pivot;

    public ScreenType screenType
    {
        get { return _screenType; }
    }

    public Transform pivot
    {
        get { return _pivot; }
    }

    public CarList carList { get; private set; }

    private void Awake()
    {
        carList = new CarList(transform);
        _camera.enabled = false;
    }

    public void Enable()
    {
        _camera.enabled = true;
    }

    public void Disable()
    {
        _camera.enabled = false;
        carList.Clear();
    }
}
