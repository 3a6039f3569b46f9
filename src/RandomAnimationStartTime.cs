/*
 * Starts a named Animator state at a random point on each enable, so copies of the same object
 * don't animate in lockstep.
 */
using UnityEngine;

public class RandomAnimationStartTime : MonoBehaviour 
{
    private int _animationHash;
    private Animator _animator;

    [SerializeField]
    protected string _animationName = "Idle";

    private void Awake()
    {
        _animationHash = Animator.StringToHash(_animationName);
        _animator = GetComponent<Animator>();
    }

    public void OnEnable()
    {
        if (_animator)
            _animator.Play(_animationHash, 0, Random.Range(0f, 1f));
    }
}
