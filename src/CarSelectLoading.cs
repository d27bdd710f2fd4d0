/*
 * Shows and hides a loading overlay by setting an Animator's "on" flag and waiting for the
 * resulting animation to finish before calling a callback. The camera and collider root are
 * switched on before the show animation and switched off only after the hide animation ends.
 */
using UnityEngine;
using System.Collections;

public class CarSelectLoading : MonoBehaviour {
	private static readonly WaitForEndOfFrame _waitForEndOfFrame = new WaitForEndOfFrame();
	
	[SerializeField] private Animator _animator;
	[SerializeField] private Camera _camera;
	[SerializeField] private GameObject _colliderRoot;

	private void Awake() {
		_camera.enabled = false;
		_colliderRoot.SetActive(false);
	}
	
	public void Show(System.Action onShowed) {
		StartCoroutine(_Activate(onShowed));
	}

	private IEnumerator _Activate(System.Action onShowed) {
		_camera.enabled = true;
		_colliderRoot.SetActive(true);
		_animator.SetBool("on", true);
		// Evaluating the Animator at zero time applies the new flag now, so the wait loop sees the
		// transition instead of letting the previous finished state end the wait at once.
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
		_colliderRoot.SetActive(false);
		_camera.enabled = false;
		if(onHided != null) {
			onHided();
		}
	}
}
