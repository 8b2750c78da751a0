/*
 * Moves m_DraggingIcon with the pointer during a UI drag and sends DragStart and DragEnd to this
 * object. The drag only begins if a Canvas is on this object or a parent. The icon is placed on a
 * plane: without dragOnSurfaces, that plane is the canvas. With dragOnSurfaces, it is this
 * RectTransform, or the rect under the pointer whenever there is one.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

[RequireComponent(typeof(Image))]
public partial class DragMe : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
	private RectTransform m_DraggingPlane;
	public GameObject m_DraggingIcon;
	
	public bool dragOnSurfaces = true;
	
	public void OnBeginDrag(PointerEventData eventData)
	{
		Canvas
			_canvas = FindInParents <Canvas>(gameObject);
		if (_canvas == null) {
			return;
		}
		
		if (dragOnSurfaces) {
			m_DraggingPlane = transform as RectTransform;
		}	else {
			m_DraggingPlane = _canvas.transform as RectTransform;
		}
		
		SetDraggedPosition(eventData);

		transform.SendMessage("DragStart");
	}
	
	public void OnDrag(PointerEventData data)
	{
		if (m_DraggingIcon != null) {
			SetDraggedPosition(data);
		}
	}
	
	private void SetDraggedPosition(PointerEventData data)
	{
		if (dragOnSurfaces && data.pointerEnter != null && data.pointerEnter.transform as RectTransform != null) {
			m_DraggingPlane = data.pointerEnter.transform as RectTransform;
		}
		
		RectTransform
			_dragT = m_DraggingIcon.GetComponent <RectTransform>();
		Vector3
			_globalMousePos;
		// The icon only moves when the screen point hits the plane, and it takes the plane's
		// rotation so it lies flat on that surface.
		if (RectTransformUtility.ScreenPointToWorldPointInRectangle(m_DraggingPlane, data.position, data.pressEventCamera, out _globalMousePos)) {
			_dragT.position = _globalMousePos;
			_dragT.rotation = m_DraggingPlane.rotation;
		}
	}
	
	public void OnEndDrag(PointerEventData eventData)
	{
		transform.SendMessage("DragEnd");
		// At the end the icon snaps back to its parent's origin.
		m_DraggingIcon.transform.localPosition = Vector3.zero;
	}
	
	public static T FindInParents<T>(GameObject go) where T : Component
	{
		if (go == null) return null;

		var component = go.GetComponent<T>();

		if (component != null)
			return component;
		
		Transform t = go.transform.parent;
		while (t != null && component == null) {
			component = t.gameObject.GetComponent<T>();
			t = t.parent;
		}
		return component;
	}
}
