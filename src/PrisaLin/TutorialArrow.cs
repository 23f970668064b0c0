/*
 * Tutorial pointer that follows a target object every frame and spins a flare. A target can be set
 * directly or by name. Update searches for the name with GameObject.Find each frame until it is
 * found, then clears it and remembers it so that ReInit can start the search again. UI targets are
 * followed in place, while world targets are projected to screen, and the arrow is hidden whenever
 * the target is behind the camera.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace PrisaLin
{
	public class TutorialArrow : MonoBehaviour, ITutorialArrow
	{
		private GameObject _target;
		[NonSerialized]
		public string _targetName = string.Empty;
		[SerializeField]
		private Transform _imageArrow;
		[SerializeField]
		private Transform _message;

		private string lastTarget = string.Empty;
		private Vector3 _offset = Vector3.zero;
		private Vector3 _offsetMessage = Vector3.zero;

		[SerializeField]
		private Image flare;
		[SerializeField]
		private Text _text;
		[SerializeField]
		private float _rotationSpeed = 1.0f;

		public bool _isUpdate = true;

		public void SetText(string strText)
		{
			_text.text = strText;
		}

		public void SetTarget(GameObject target)
		{
			_target = target;
		}

		public void SetOffset(Vector3 offset, Vector3 offsetMessage)
		{
			_offset = offset;
			_offsetMessage = offsetMessage;
			// A new offset turns position updates back on.
			_isUpdate = true;
		}

		public void SetTargetName(string name)
		{
			_targetName = name;
		}

		private void UpdatePosition()
		{
			// The message offset is applied on every update, even when there is no target.
			_message.transform.localPosition = _offsetMessage;
			if (_target && _imageArrow)
			{
				// A RectTransform marks a UI target, whose position is already in screen space.
				if (_target.transform is RectTransform)
				{
					_imageArrow.gameObject.SetActive(true);
					transform.position = _target.transform.position;
					_imageArrow.transform.localPosition = _offset;
				}
				else
				{
					var screenPos = Camera.main.WorldToScreenPoint(_target.transform.position);
					_imageArrow.gameObject.SetActive(screenPos.z > 0);
					if (screenPos.z > 0)
					{
						transform.position = screenPos;
						_imageArrow.transform.localPosition = _offset;
					}
				}
			}
		}

		public void Update()
		{
			if (!string.IsNullOrEmpty(_targetName))
			{
				// GameObject.Find returns only active objects, so the lookup repeats each frame
				// until the target is active.
				_target = GameObject.Find(_targetName);
				if (_target)
				{
					lastTarget = _targetName;
					_targetName = string.Empty;
				}
			}

			if (_isUpdate)
			{
				UpdatePosition();
			}

			// The rotation is applied per frame, not per second, e.g. a speed of 1 at 60 fps turns
			// about 60 degrees each second.
			flare.transform.Rotate(_rotationSpeed * Vector3.forward);
		}

		public void RotateArrow(float angle)
		{
			_imageArrow.transform.rotation = Quaternion.Euler(0, 0, angle);
		}

		public void Hide()
		{
			// Clears only the direct target; a pending name and lastTarget are kept for ReInit.
			_target = null;
			gameObject.SetActive(false);
		}

		public void ShowArrow(bool isShow)
		{
			gameObject.SetActive(isShow);
		}

		public void ReInit()
		{
			_targetName = lastTarget;
		}
	}
}
