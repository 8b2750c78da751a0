// Stand-in for the TanksMP asset's FollowTarget camera script and UIJoystick stick, as src/Player.cs uses them.
using System;
using UnityEngine;
using UnityEngine.EventSystems;

namespace TanksMP
{
    /// <summary>Keeps camTransform at the offset from target that it had the first time a target was set.</summary>
    public class FollowTarget : MonoBehaviour
    {
        public Transform target;
        public Transform camTransform;

        private bool _hasOffset;
        private Vector3 _offset;

        void Awake()
        {
            // The component sits on the camera, so the camera's own transform is the default.
            if (camTransform == null) camTransform = transform;
        }

        void LateUpdate()
        {
            if (target == null || camTransform == null) return;
            if (!_hasOffset)
            {
                _offset = camTransform.position - target.position;
                _hasOffset = true;
            }
            camTransform.position = target.position + _offset;
        }
    }

    /// <summary>While dragged, gives onDrag every frame the direction from where the drag began to the
    /// pointer, clamped to length 1; the end of the drag calls onDragEnd.</summary>
    public class UIJoystick : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
    {
        public event Action<Vector2> onDrag;
        public event Action onDragEnd;

        private bool _dragging;
        private Vector2 _start;
        private Vector2 _current;

        public void OnBeginDrag(PointerEventData eventData)
        {
            _dragging = true;
            _start = eventData.position;
            _current = eventData.position;
        }

        public void OnDrag(PointerEventData eventData)
        {
            _current = eventData.position;
        }

        public void OnEndDrag(PointerEventData eventData)
        {
            _dragging = false;
            if (onDragEnd != null) onDragEnd();
        }

        void Update()
        {
            if (!_dragging) return;
            Vector2 direction = _current - _start;
            if (direction.magnitude > 1f) direction = direction.normalized;
            if (onDrag != null) onDrag(direction);
        }
    }
}
