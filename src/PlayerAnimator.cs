using UnityEngine;

/// <summary>
/// Animaciones del personaje: un estado del Animator por cada eCharacterState.
/// </summary>
public class PlayerAnimator : MonoBehaviour
{
	[SerializeField]
	private Animator _animator;

	public bool AnimationLose2 { get; set; }

	public void Play(eCharacterState pState)
	{
		// The Lose state plays the "Lose2" clip when AnimationLose2 is set; every other state
		// plays the clip named after the enum value.
		_animator.Play(pState == eCharacterState.Lose && AnimationLose2 ? "Lose2" : pState.ToString());
	}

	public void SetBoard(BoardController pBoard, eCharacterType pCharacterType)
	{
		pBoard.ReplaceAnimator(ref _animator, pCharacterType);
	}
}
