/*
 * Eases Time.timeScale toward the target scale multiplied by every active slow-motion factor. One
 * reusable DOTween tweener does the easing and rescales the physics step on each update. The
 * easing freezes or resumes when PauseManager reports a change.
 */
using DG.Tweening;
using Zalvevex.Common;
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Time scale manager.
/// </summary>
public class TimeManager : Manager<TimeManager>
{
	private float _targetTimeScale = 1f;
	private float _acceleration = 2f;
	private List<float> _slomo = new List<float>();

	private bool	_wasPlaying			= false;
	private Tweener	_tweener			= null;

	#region Instance methods

	/// <summary>
	/// Startup this instance.
	/// </summary>
	override protected void Initialize()
	{		
		// Built paused, with auto-kill off so UpdateSlomoTween can reuse it, and on independent
		// update so the ease keeps its pace at low time scales.
		_tweener = DG.Tweening.DOTween.To(() => Time.timeScale, x => Time.timeScale = x , 1.0f, 0.0f )
			.SetAutoKill(false)
			.SetUpdate(true)
			.OnUpdate( TimeScaleChanged )
			.Pause();

		PauseManager.StatusChanged += Pause;

		base.Initialize();
	}

	/// <summary>
	/// Sets the target time scale (eg. by depth)
	/// </summary>
	/// <param name="timeScale">Target time scale.</param>
	public void SetTargetTimeScale(float timeScale)
	{
		_targetTimeScale = timeScale;
		UpdateSlomoTween();
	}

	/// <summary>
	/// Pause the specified app.
	/// </summary>
	private void Pause( bool isPaused )
	{		
		if ( isPaused )
		{
			_wasPlaying = _tweener.IsPlaying();
			_tweener.Pause();
		}
		else
		{
			if (_wasPlaying)
			{
				_tweener.Play();
			}
			else
			{
				/// Recover state from when it was paused
				float	pauseState	= _targetTimeScale;
				// With no tween running, the scale is rebuilt as target times factors; for
				// example, 1 × 0.5 × 0.4 gives 0.2.
				for ( int i = 0; i < _slomo.Count; i++ )
				{
					pauseState *= _slomo[i];
				}
				Time.timeScale = pauseState;
			}
		}
	}

	/// <summary>
	/// Applies slomo.
	/// </summary>
	public void ApplySloMo( float slomo )
	{
		_slomo.Add(slomo);
		UpdateSlomoTween();
	}

	/// <summary>
	/// Removes slomo.
	/// </summary>
	public void RemoveSloMo( float slomo )
	{
		// Only the first equal value is removed, so a factor applied twice needs two removals; an
		// unknown value still restarts the tween.
		int	index = _slomo.IndexOf(slomo);
		if ( index >= 0 )
		{
			_slomo.RemoveAt(index);
		}
		UpdateSlomoTween();
	}

	/// <summary>
	/// Clears all the slomos
	/// </summary>
	public void ClearSloMo()
	{	
		_tweener.Pause();
		_slomo.Clear();
		_targetTimeScale = 1f;
		Time.timeScale = 1f;
		TimeScaleChanged();
	}

	/// <summary>
	/// Raises the time scale change event.
	/// </summary>
	private void TimeScaleChanged()
	{		
		// Keeps 60 physics steps per scaled second; for example, timeScale 0.5 gives 0.5 / 60 ≈
		// 0.0083.
		Time.fixedDeltaTime = Time.timeScale / 60f;
	}

	/// <summary>
	/// Updates the slomo tween.
	/// </summary>
	private void UpdateSlomoTween()
	{
		_tweener.Pause();

		float	endTimeScale	= _targetTimeScale;
		for ( int i = 0; i < _slomo.Count; i++ )
		{
			endTimeScale *= _slomo[i];
		}

		// Duration is distance over _acceleration; for example, easing from 1 to 0.5 takes 0.5 / 2
		// = 0.25 real seconds.
		float time = Mathf.Abs(Time.timeScale - endTimeScale) / _acceleration;
		
		// Snapping the start value makes the ease begin at the current time scale.
		_tweener.ChangeEndValue(endTimeScale, time, true);
		_tweener.Restart(true);
	}
#endregion
}
