using UnityEngine;

/// <summary>
/// The combat theater's camera. MoveTo puts it at a marker at once; PanTo glides it from where it
/// is to a marker's position and rotation over a time and then calls back. The pan holds while the
/// game is paused.
/// </summary>
public class CombatCamera : PausableBehaviour
{
	public delegate void PanCompleteCallback();

	private bool _panning = false;
	private Vector3 _startPosition;
	private Quaternion _startRotation;
	private Transform _panTarget;
	private float _panTime;
	private float _elapsedTime;
	private PanCompleteCallback _onPanComplete;

	public void MoveTo(Transform target)
	{
		_panning = false;
		transform.position = target.position;
		transform.rotation = target.rotation;
	}

	public void PanTo(Transform target, float time, PanCompleteCallback onComplete)
	{
		_startPosition = transform.position;
		_startRotation = transform.rotation;
		_panTarget = target;
		_panTime = time;
		_elapsedTime = 0.0f;
		_onPanComplete = onComplete;
		_panning = true;
	}

	protected override void PausableUpdate()
	{
		if (!_panning)
		{
			return;
		}

		_elapsedTime += Time.deltaTime;
		float t = _panTime > 0.0f ? Mathf.Clamp(_elapsedTime / _panTime, 0.0f, 1.0f) : 1.0f;
		transform.position = Vector3.Lerp(_startPosition, _panTarget.position, t);
		transform.rotation = Quaternion.Lerp(_startRotation, _panTarget.rotation, t);

		if (t >= 1.0f)
		{
			// cleared before the callback, which may start another pan
			_panning = false;
			if (_onPanComplete != null)
			{
				_onPanComplete();
			}
		}
	}
}
