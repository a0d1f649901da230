/*
 * Lets UI windows be dragged by following the mouse, restores them to their start positions, and
 * switches the minimap and its camera together.
 */
using UnityEngine;
using UnityEngine.UI;

public class PanelDrag : MonoBehaviour
{
	public RectTransform[] rects;
	public RectTransform[] movers;
	
	Vector2[] rectPos;

	public GameObject minimap;
	public GameObject minimapCam;

	void Start () 
	{
		// The anchored positions are captured at Start, and ResetWindows restores them by matching
		// array index.
		rectPos = new Vector2[rects.Length];

		for (int i = 0; i < rects.Length; i++)
		{
			rectPos[i] = rects[i].anchoredPosition;
		}
	}

	public void Dragging (Transform t)
	{
		// The window is placed at the raw cursor position and brought above its siblings.
		t.position = Input.mousePosition;
		t.SetAsLastSibling();
	}

	public void ResetWindows ()
	{
		for (int i = 0; i < rects.Length; i++)
		{
			rects[i].anchoredPosition = rectPos[i];
		}
	}

	public void OpenCloseMinimap(bool b)
	{
       minimap.SetActive(b);
       minimapCam.SetActive(b);
	}
}
