/*
 * Maps a map cell's three display states to Animator triggers. The trigger hashes are computed
 * once and shared by all cells.
 */
using UnityEngine;

public class CompaignMapCell : MonoBehaviour {
	private static readonly int hashOn = Animator.StringToHash("on");
	private static readonly int hashOff = Animator.StringToHash("off");
	private static readonly int hashActive = Animator.StringToHash("active");
	
	public enum State {
		Off,
		On,
		Active
	}
	
	[SerializeField] private Animator _animator;
	
	public void SetState(State state) {
		switch(state) {
		case State.Off:
			_animator.SetTrigger(hashOff);
			break;
		case State.On:
			_animator.SetTrigger(hashOn);
			break;
		case State.Active:
			_animator.SetTrigger(hashActive);
			break;
		}
	}
}
