/*
 * Maps mouse scroll to a zoom level from 0 to 1 and sets the camera's field of view between its
 * starting value and maxZoomFOV.
 */
using System;
using UnityEngine;

[ExecuteInEditMode]
public class Zoom : MonoBehaviour
{

	new Camera camera;

	public float defaultFOV = 60;
	public float maxZoomFOV = 15;
	public float sensitivity = 1;
	[Range(0, 1)]
	public float currentZoom;

	void Awake()
	{
		camera = gameObject.GetComponent<Camera>();

		if (camera)
		{
			defaultFOV = camera.fieldOfView;
		}
	}

	void Update ()
	{
		currentZoom += Input.mouseScrollDelta.y * sensitivity * .05f;
		currentZoom = Mathf.Clamp01(currentZoom);

		// With a field of view from 60 to 15, a zoom of 0.5 gives 37.5.
		camera.fieldOfView = Mathf.Lerp(defaultFOV, maxZoomFOV, currentZoom);
	}
}
