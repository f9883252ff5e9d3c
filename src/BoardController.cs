/*
 * Holds a board's menu data and its animation clip overrides, and rebuilds a character's animator
 * so this board's clips replace the originals. ReplaceAnimator starts from the animator's base
 * controller, unwrapping any override controller already assigned. It copies that controller's
 * existing overrides onto a fresh AnimatorOverrideController, then applies each entry whose
 * character list contains the given character type.
 */
using UnityEngine;
using UnityEngine.Assertions;

public class BoardController : MonoBehaviour
{
    /// <summary>
    /// One replacement rule: the clip aReemplazar stands in for original for every character number
    /// listed in nroCharacter.
    /// </summary>
    [System.Serializable]
    public class AnimationClipOverride
    {
        [Header("Character Type")]
        public int[] nroCharacter;

        [Header("Animations clips")]
        public AnimationClip original;
        public AnimationClip aReemplazar;

		/// <summary>
		/// Linear scan of nroCharacter; returns false when the array is empty.
		/// </summary>
		public bool isAnimationsPlayer(int player)
        {
            foreach (int item in nroCharacter)
            {
                if(item.Equals(player))
                {
                    return true;
                }
            }

            return false;
        }

    }

    #region Variables

    #region Serializables

    [Header("Botones menu")]
	[SerializeField]
	public eBoardType _boardType;
	[SerializeField]
	public UnityEngine.Sprite _iconTable;
	[SerializeField]
	public UnityEngine.Sprite _glow_board;

    [Header("Animaciones a Reemplazar")]
    [SerializeField]
    public AnimationClipOverride[] _animationOverride;

    
    #endregion

    #endregion  
    #region Public

    /// <summary>
    /// Only the first child is examined: the loop returns the shared material of that child's
    /// Renderer. Returns null when there are no children.
    /// </summary>
    public UnityEngine.Material getMaterials()
    {
        foreach (Transform child in this.transform)
        {
            return child.GetComponent<Renderer>().sharedMaterial;
        }

        return null;
    }

    public void ReplaceAnimator(ref Animator animator, eCharacterType characterType)
    {
        // The cast yields null when the controller is a plain controller rather than an override.
        var overrideController = animator.runtimeAnimatorController as AnimatorOverrideController;

        var runtimeAnimatorController = animator.runtimeAnimatorController;
        if (overrideController != null)
        {
            runtimeAnimatorController = overrideController.runtimeAnimatorController;
        }

        var _overrideController = new AnimatorOverrideController();
        _overrideController.runtimeAnimatorController = runtimeAnimatorController;

        // Earlier overrides are copied first, so a board entry for the same original clip replaces
        // them.
        if (overrideController != null)
        {
            foreach (var pair in overrideController.clips)
            {
                _overrideController[pair.originalClip.name] = pair.overrideClip;
            }
        }

        foreach (var pair in _animationOverride)
        {
            if (pair.isAnimationsPlayer((int)characterType))
            {
                _overrideController[pair.original] = pair.aReemplazar;
            }
        }

        // The name is the animator name, the board type and "override", joined by underscores.
        _overrideController.name = animator.name + "_" + _boardType + "_" + "override";
        animator.runtimeAnimatorController = _overrideController;
    }

    #endregion
}
