/*
 * Runs the car selection carousel. On enable it places every car from the camera UI's car list,
 * plus a random-car item, along a scroll grid and then scrolls to the car to select. Each
 * LateUpdate turns the scroll offset into a fractional index, lays out and scales the nearby cars,
 * and parks the rest far away. It also refreshes buttons, labels, indicators and the static
 * carToSelect from the centered car. Buying deducts donuts, unlocks the car and shows a popup;
 * dismissing the popup restores the list after a short delay.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Collections;

public class CarSelectScreen : IScreen {
	/// <summary>
	/// Off-screen position for cars outside the visible window in LateUpdate.
	/// </summary>
	private static readonly Vector3 _hidePosition = new Vector3(0.0f, 10000.0f, 0.0f);
	private static readonly Color _normalColor = new Color(1.0f, 1.0f, 1.0f, 1.0f);
	/// <summary>
	/// Static so it survives screen switches. GetCarToSelect prefers it, and LateUpdate overwrites
	/// it with the centered item's name every frame.
	/// </summary>
	public static string carToSelect;

	[SerializeField] private UILabel _carNameTxt;
	[SerializeField] private UILabel _currentCarIndexTxt;
	
	[SerializeField] private UIScrollView _carListScrollView;
	[SerializeField] private UIGrid _carListGrid;
	[SerializeField] private Vector2 _vectr;
	[SerializeField] private AnimationCurve _deltaX = new AnimationCurve();
	[SerializeField] private AnimationCurve _scale = new AnimationCurve();
	[SerializeField] private float _sizeY = 7.0f;
	[SerializeField] private AnimatedColor _carListFadeNode;
	[SerializeField] private Color _lockedCarsTint = new Color(0.0f, 1.0f, 1.0f, 1.0f);


	[Header("Buy Car")]
	[SerializeField] private Animator buyCarAnimator;
	[SerializeField] private GameObject colliderPopUp;
	[SerializeField] private GameObject carListDrag;
	[SerializeField] private UIButton _selectCarButton;
	[SerializeField] private UIButton _buyCarButton;
	[SerializeField] private UIButton _carButton;
	[SerializeField] private UILabel _buyCarPriceTxt;

	[SerializeField] private CarSelectLock _lockPop;
	
	[Header("Indicators")]
	[SerializeField] private GameObject _indicatorsRoot;
	[SerializeField] private GameObject _speedIndicatorRoot;
	[SerializeField] private GameObject _hpIndicatorRoot;
	[SerializeField] private GameObject _agilityIndicatorRoot;
	[SerializeField] private GameObject _rarityIndicatorRoot;
	
	[Header("About Car")]
	private string defaultCommentText;

	[System.Serializable]
	public class LabelCarData
	{
		public string carName;
		public UILabel label;
	}

	private bool _inited;
	private int _lastCarIndex;
	private GameObject currentSelectionObject;

	private Indicator speedIndicator;
	private Indicator hpIndicator;
	private Indicator agilityIndicator;
	private Indicator rarityIndicator;

	[Header("3D icons")]	
	[SerializeField] private Store3DItem randomCarItemPrefab;
	private Store3DItem randomCarItemInstance;
	private string randomCarItemName;

	/// <summary>
	/// Shows a 0..9 stat as a row of child objects; the first n of them are active.
	/// </summary>
	private class Indicator
	{
		public const int MaxValue = 9;
		
		private int _value;
		private GameObject[] _items = new GameObject[MaxValue];
		
		/// <summary>
		/// Children named "1" to "9" fill slots 0 to 8. Children with non-numeric names are
		/// ignored, numbers above MaxValue are skipped with a warning, and any slot left empty is
		/// logged as an error.
		/// </summary>
		public Indicator(GameObject root) {
			foreach(Transform t in root.transform) {
				int id = -1;
				if(int.TryParse(t.name, out id)) {
					if(id > MaxValue) {
						Debug.LogWarning("Items limit for indicator exceeded: " + root.name);
						continue;
					}
					
					_items[id-1] = t.gameObject;
				}
			}

			for (int i = 0; i < _items.Length; i++)
			if (_items[i] == null){
				Debug.LogError("Missing indicator item with index: "+i+", ("+ root.name+ ")");
			}

			SetValue(0, true);
		}
		
		public void Update() {}
		
		/// <summary>
		/// Activates items below val and deactivates the rest; for example, val 4 turns on slots 0
		/// to 3 and turns off 4 to 8. Values outside 0..MaxValue are logged and leave the display
		/// unchanged.
		/// </summary>
		public void SetValue(int val, bool immediateUpdate=false) {
			if(val < 0 || val > MaxValue) {
				Debug.LogError("Argument out of range: " + val + " [0; " + MaxValue);
				return;
			}
			_value = val;
			
			for(int i = 0; i < MaxValue; ++i) {
				_items[i].SetActive(i < val);
			}
		}
	};

	
	private static readonly int hasOn = Animator.StringToHash("on");
	private CarCameraUI _carCameraUI;

	[Space(10)]
	[SerializeField] private UIButton randomCarBtn;

	/// <summary>
	/// Looks up the car's stats by its object name; a null car or missing stats shows all four
	/// indicators at zero.
	/// </summary>
	private void ValidateIndicators(GameObject car, bool immediate)
	{
		PlayerCar.IndicatorValues indicatorValues = null;
		if(car != null) {
			indicatorValues = PlayerCarLibrary.instance.GetIndicatorValues(car.name);
		}
		
		speedIndicator.SetValue(indicatorValues != null ? indicatorValues.speed : 0, immediate);
		hpIndicator.SetValue(indicatorValues != null ? indicatorValues.vitality : 0, immediate);
		agilityIndicator.SetValue(indicatorValues != null ? indicatorValues.agility : 0, immediate);
		rarityIndicator.SetValue(indicatorValues != null ? indicatorValues.rarity : 0, immediate);
	}
	
	private void ActivateIndicator(bool activate)
	{
		_indicatorsRoot.SetActive(activate);
	}
	
	
	private void Awake() {
		_selectCarButton.onClick.Add(new EventDelegate(OnSelectCarButtonClick));
		_buyCarButton.onClick.Add(new EventDelegate(OnBuyCarClick));

		randomCarBtn.onClick.Add(new EventDelegate(OnRandomCarClick));
		UIEventListener.Get(colliderPopUp).onClick += onColliderPopUpClick;
		// Pressing also dismisses, so the popup closes as soon as a touch starts, not only on a
		// full click.
		UIEventListener.Get(colliderPopUp).onPress += (go,state) => { onColliderPopUpClick(go); };
		colliderPopUp.SetActive(false);
		
		speedIndicator = new Indicator(_speedIndicatorRoot);
		hpIndicator = new Indicator(_hpIndicatorRoot);
		agilityIndicator = new Indicator(_agilityIndicatorRoot);
		rarityIndicator = new Indicator(_rarityIndicatorRoot);

		// The random-car entry is a single instance created once and re-added to the car list on
		// every enable. Unity gives its name a "(Clone)" suffix, so the prefab name is stored for
		// name comparisons.
		randomCarItemInstance = Instantiate(randomCarItemPrefab).GetComponent<RandomCarItem>();
		randomCarItemName = randomCarItemPrefab.name;
	}

	private void OnRandomCarClick()
	{
		randomCarItemInstance.OnClickItem();
	}


	/// <summary>
	/// Unity calls OnEnable before Start on first activation, while _carCameraUI is still unset.
	/// OnEnable returns early until _inited is true, and Start then runs it once here.
	/// </summary>
	private void Start() {
		_carCameraUI = CarCameraUIHolder.Get(CarCameraUI.ScreenType.CarSelectedScreen);
		_inited = true;
		OnEnable();
	}
	
	private void OnEnable() {
		if(!_inited) {
			return;
		}
		carListDrag.SetActive(true);
		_carCameraUI.Enable();

		// Adding the random-car item to the instantiated list makes it one more carousel entry,
		// indexed like the cars.
		_carCameraUI.carList.AddItemToInstantiatedList(randomCarItemInstance.gameObject);

		_carCameraUI.carList.InstantiateAllCars();
		
		Transform carListGridTransform = _carListGrid.transform;
		for(int i = 0; i < _carCameraUI.carList.instantiatedListCount; ++i) {
			GameObject car = _carCameraUI.carList.GetCarFromInstantiatedList(i);
			// Cars start one cell width apart in x; LateUpdate repositions the visible ones every
			// frame.
			car.transform.localPosition = new Vector3(i * _carListGrid.cellWidth, 0.0f, -20.0f);
			
			// One empty widget per entry gives the grid a cell to scroll to and center on.
			// "{0,2:00}" pads to two digits, so i = 5 gives "CarPlace05". OnDisable destroys these
			// widgets.
			GameObject carPlace = new GameObject(string.Format("CarPlace{0,2:00}", i), typeof(UIWidget));
			carPlace.layer = LayerMask.NameToLayer("NGUI");
			carPlace.transform.parent = carListGridTransform;
		}
		
		string carName = GetCarToSelect();
		GameObject selectedCar = SelectCar(carName);
		ValidateIndicators(selectedCar, true);
	}
	
	/// <summary>
	/// Priority order: the static carToSelect first, then the random-car item if the profile uses a
	/// random car, then the profile's selected car.
	/// </summary>
	private string GetCarToSelect() {
		string carName = carToSelect;
		
		if(string.IsNullOrEmpty(carName) && SingletonMonoBehaviour<PlayerProfile>.instance.useRandomCar) {
			carName = randomCarItemInstance.name;
		}			
		
		if (string.IsNullOrEmpty(carName)) {
			carName = PlayerProfile.instance.SelectedCar;
		}
		return carName;
	}
	
	private GameObject SelectCar(string carName) {
		GameObject selectedCar = null;
		int carIndex = -1;
		
		for(int i = 0; i < _carCameraUI.carList.instantiatedListCount; ++i) {
			GameObject car = _carCameraUI.carList.GetCarFromInstantiatedList(i);
			// Names are compared with "(Clone)" stripped from both sides, so an instance matches a
			// stored prefab name and vice versa.
			if(car.name.Replace("(Clone)", string.Empty) == carName.Replace("(Clone)", string.Empty)) {
				carIndex = i;
				selectedCar = car;
				break;
			}
		}
		
		// The scroll view is offset by minus index times cell width, the inverse of
		// CurrentSelectionIndex. If nothing matched, carIndex stays -1 and null is returned.
		_carListScrollView.transform.localPosition = new Vector3(-carIndex * _carListGrid.cellWidth, 0.0f, 0.0f);
		_carListGrid.Reposition();
		_carListGrid.GetComponent<UICenterOnChild>().Recenter();
		// Seeding _lastCarIndex stops LateUpdate from playing the scroll sound for this initial
		// jump.
		_lastCarIndex = carIndex;
		
		return selectedCar;
	}
	
	private void OnDisable() {
		
		if(_carCameraUI) {
			_carCameraUI.Disable();
		}
		
		// Removes the CarPlace widgets created in OnEnable, so the next enable does not add a
		// second set.
		GameObjectUtils.DestroyAllChildren(_carListGrid.transform);
	}

	private void LateUpdate() {
		int carCount = _carCameraUI.carList.instantiatedListCount;
		float currentIndex = CurrentSelectionIndex();
		// Only cars within two positions of the fractional index are laid out. For example, index
		// 3.4 with 10 cars gives fromIndex round(1.4) = 1 and toIndex round(5.4) = 5.
		int fromIndex = Mathf.Clamp(Mathf.RoundToInt(currentIndex - 2.0f), 0, carCount - 1);
		int toIndex = Mathf.Clamp(Mathf.RoundToInt(currentIndex + 2.0f), 0, carCount - 1);
		
		// As the list fade's alpha drops from 1 to 0, slideout grows from 0 to 25. This lifts the
		// cars by that amount and widens their x offset by up to 0.25 × 25 + 1 = 7.25 times.
		float slideout = (1.0f - _carListFadeNode.color.a) * 25.0f;		
		for(int i = fromIndex; i <= toIndex; ++i) {
			// t is the distance from the center measured in units of two cars, so the curves are
			// sampled in about -1..1. With index 3.4, car 1 gets t = -1.2 and car 5 gets t = 0.8.
			float t = (i - currentIndex) / 2.0f;
			float deltaX = _deltaX.Evaluate(t);
			float scale = _scale.Evaluate(t);
			
			GameObject car = _carCameraUI.carList.GetCarFromInstantiatedList(i);
			car.transform.localPosition = _carCameraUI.pivot.localPosition + new Vector3(deltaX * (0.25f * slideout + 1.0f), slideout, 0);
			car.transform.localScale = new Vector3(scale, scale, scale);
			
			CarRenderer carRenderer = car.GetComponentInChildren<CarRenderer>();			
			if(carRenderer != null) {
				if(PlayerProfile.instance.IsCarLocked(car.name)) {
					carRenderer.colorTint = _lockedCarsTint;
				} else {
					carRenderer.colorTint = _normalColor;
				}
			}
		}
		
		for(int i = 0; i < carCount; ++i) {
			if(i >= fromIndex && i <= toIndex) {
				continue;
			}
			GameObject car = _carCameraUI.carList.GetCarFromInstantiatedList(i);
			// Sets world position, unlike the local layout above, to park cars outside the window.
			car.transform.position = _hidePosition;
		}
		
		// The centered entry is the rounded fractional index, clamped to the list.
		int currentCarIndex = Mathf.Clamp(Mathf.RoundToInt(CurrentSelectionIndex()), 0, carCount - 1);
		currentSelectionObject = _carCameraUI.carList.GetCarFromInstantiatedList(currentCarIndex);
		Store3DItem selectedCar = ExtractStoreItemFromObject(currentSelectionObject);
		
		carToSelect = selectedCar.name;
		
		bool isPlayerCar = selectedCar is PlayerCar;
		
		//Buttons
		bool isLocked = PlayerProfile.instance.IsCarLocked(selectedCar.name);

		// Select shows for any unlocked item, and Buy only for a locked PlayerCar that can be
		// bought in the store. The price shows for any purchasable PlayerCar, whether locked or
		// not.
		_selectCarButton.gameObject.SetActive(!isLocked);
	
		bool needShowBuyBtn = isPlayerCar && isLocked && 
			selectedCar.canBuyInStore;
		_buyCarButton.gameObject.SetActive(needShowBuyBtn);
		
		_buyCarPriceTxt.text = (isPlayerCar && selectedCar.canBuyInStore) ?
			selectedCar.Price.ToString() : string.Empty;
		
		// The click on the car itself is rebound every frame: it selects when the item is
		// unlocked, buys when it is buyable, and does nothing for a locked item that cannot be
		// bought.
		_carButton.onClick.Clear();
		if(isLocked) {
			if(needShowBuyBtn) {
				_carButton.onClick.Add(new EventDelegate(OnBuyCarClick));
			}
		} else {
			_carButton.onClick.Add(new EventDelegate(OnSelectCarButtonClick));
		}
		
		_carNameTxt.text = selectedCar.Title;						
		_currentCarIndexTxt.text = string.Format("{0}/{1}", PlayerProfile.instance.UnlockedCarCount, PlayerCarLibrary.instance.Cars.Count);
			
		UpdateLabelAboutCar(selectedCar.name);
		
		// The scroll sound plays once each time the rounded index differs from the previous
		// frame's.
		if(currentCarIndex != _lastCarIndex) {
			if(SoundManager.instance) {
				SoundManager.instance.PlaySfx2D(SoundEffect.MenuCarScroll);
			}
		}
		
		_lastCarIndex = currentCarIndex;


		// The random-car entry has no stats, so it hides the indicators and shows its own button
		// instead.
		bool isRandom = currentSelectionObject == randomCarItemInstance.gameObject;

		randomCarBtn.gameObject.SetActive(isRandom);

		if(isRandom)
			ActivateIndicator(false);
		else
		{
			ActivateIndicator(true);
			ValidateIndicators(currentSelectionObject, false);
		}

	}
	
	/// <summary>
	/// Uses the object's own Store3DItem component if it has one. Otherwise it looks for a car
	/// prefab with exactly the same name and returns null if none matches.
	/// </summary>
	private Store3DItem ExtractStoreItemFromObject(GameObject go) {
		Store3DItem result = go.GetComponent<Store3DItem>();
		
		if (result == null) {
			string carName = go.name;
			
			for (int i = 0; i < PlayerCarLibrary.instance.CarsPrefabs.Count; i++) {
				PlayerCar pc = PlayerCarLibrary.instance.CarsPrefabs [i];
				
				if (pc.name == carName) {
					result = pc;
					break;
				}
			}
		}      
		return result;
	}
	
	/// <summary>
	/// Inverse of the offset set in SelectCar: with a cell width of 200 and x = -680, the index is
	/// 3.4.
	/// </summary>
	private float CurrentSelectionIndex() {
		return -_carListScrollView.transform.localPosition.x / _carListGrid.cellWidth;
	}				
	
	/// <summary>
	/// Clears the random-car flag, stores the choice only if it changed, restarts gameplay and
	/// returns to the main screen.
	/// </summary>
	private void OnSelectCarButtonClick() {

		PlayerProfile.instance.UseRandomCar(false);
		
		ScreenController.instance.EnableBackButtonInput(true);
		if(PlayerProfile.instance.SelectedCar != currentSelectionObject.name) {
			PlayerProfile.instance.SelectCar(currentSelectionObject.name);
		}	
		GamePlay.instance.Restart();
		
		ScreenController.instance.SelectScreen<MainScreen>();
	}

	private void OnBuyCarClick()
	{
		Store3DItem car = ExtractStoreItemFromObject(currentSelectionObject);

		// With too few donuts, only the lock popup opens. Otherwise the list is hidden except for
		// the bought car, the buy animation and dismiss collider start, dragging is blocked, and
		// the price is deducted before the car is unlocked.
		if(PlayerProfile.instance.Donuts < car.Price)
		{
			_lockPop.Show(null);
		}
		else
		{
			PlayerProfile.instance.UseRandomCar(false);
			_carCameraUI.carList.SetVisibleList(false);
			_carCameraUI.carList.SetVisibleItem(currentSelectionObject, true);
			buyCarAnimator.SetBool("buy", true);
			colliderPopUp.SetActive(true);
			carListDrag.SetActive(false);
			PlayerProfile.instance.ChangeDonuts(-car.Price);
			PlayerProfile.instance.UnlockCar(currentSelectionObject.name);
		}
	}
	
	private void onColliderPopUpClick (GameObject go)
	{
		StartCoroutine(SetVisibleCarNumerator());
		buyCarAnimator.SetBool("buy", false);
		colliderPopUp.SetActive(false);
	}
	
	/// <summary>
	/// Waits 0.3 seconds, while the buy animation turns off, before restoring the list, back input
	/// and dragging.
	/// </summary>
	private IEnumerator SetVisibleCarNumerator()
	{
		yield return new WaitForSeconds(0.3f);
		
		_carCameraUI.carList.SetVisibleList(true);
	
		ScreenController.instance.EnableBackButtonInput(true);
		carListDrag.SetActive(true);
	}
	
	private void UpdateLabelAboutCar(string carName)
	{
		bool isRandCar = carName == randomCarItemName;
		bool isLocked = !isRandCar && PlayerProfile.instance.IsCarLocked(carName);
	}
}
