/*
 * Shows a dismissable popup with the same animate-then-callback flow as the loading overlay, and
 * blocks the screen controller's back-button input while the popup is up. Clicking the collider
 * root or pressing Escape while it is shown starts the hide. ResetPopup runs after the hide
 * animation or on disable; it clears the active flag, hides the camera and colliders, and restores
 * back input.
 */
using UnityEngine;
using System.Collections;

public class CarSelectLock : MonoBehaviour {
	private static readonly WaitForEndOfFrame _waitForEndOfFrame = new WaitForEndOfFrame();
	
	[SerializeField] private Animator _animator;
	[SerializeField] private Camera _camera;
	[SerializeField] private GameObject _colliderRoot;	
	
	private bool _active;
	
	private void Awake() {
		_camera.enabled = false;
		_colliderRoot.SetActive(false);
		
		// A click anywhere on the collider area dismisses the popup.
		UIEventListener.Get(_colliderRoot).onClick += onClickCollider;
	}
	
	private void onClickCollider(GameObject go) {
		Hide(null);
	}
	
	public void Show(System.Action onShowed) {
		ScreenController.instance.EnableBackButtonInput(false);
		StartCoroutine(_Activate(onShowed));
	}
	
	private IEnumerator _Activate(System.Action onShowed) {
		_active = true;
		_camera.enabled = true;
		_colliderRoot.SetActive(true);
		_animator.SetBool("on", true);
		_animator.Update(0.0f);
		while(_animator.IsInTransition(0) || _animator.GetCurrentAnimatorStateInfo(0).normalizedTime < 1.0f) {
			yield return _waitForEndOfFrame;
		}
		if(onShowed != null) {
			onShowed();
		}
	}
	
	public void Hide(System.Action onHided) {
		StartCoroutine(_Deactivate(onHided));
	}
	
	private IEnumerator _Deactivate(System.Action onHided) {
		_animator.SetBool("on", false);
		_animator.Update(0.0f);

		while(_animator.IsInTransition(0) || _animator.GetCurrentAnimatorStateInfo(0).normalizedTime < 1.0f) {
			yield return _waitForEndOfFrame;
		}
		
		ResetPopup();
		
		if(onHided != null) {
			onHided();
		}
	}
	
	private void Update () {
		// _active is set when showing starts and is cleared only by ResetPopup, so Escape is
		// ignored while the popup is hidden.
		if(_active && Input.GetKeyDown(KeyCode.Escape)) {
			Hide(null);
		}
	}
	
	/// <summary>
	/// Resetting here keeps back input from staying disabled if the object is turned off
	/// mid-animation.
	/// </summary>
	private void OnDisable() {
		ResetPopup();
	}

	private void ResetPopup()
	{
		_active = false;
		_colliderRoot.SetActive(false);
		_camera.enabled = false;
		ScreenController.instance.EnableBackButtonInput(true);
	}
}
