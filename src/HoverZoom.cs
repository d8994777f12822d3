/*
 * Zooms the main camera onto this object while the pointer is over it and restores the view when
 * the pointer leaves. Start must run first because it saves the camera size and position that both
 * mouse handlers rely on.
 */
using UnityEngine;

public class HoverZoom : MonoBehaviour
{
    public float zoomFactor = 2.0f;
    private Camera mainCamera;
    private float originalSize;
    private Vector3 originalPosition;
    public SpriteRenderer spriteRenderer;
    public Vector3 newPosition;
    
    void Start() 
    {
        mainCamera = Camera.main;
        originalSize = mainCamera.orthographicSize;
        originalPosition = mainCamera.transform.position;
    }

    void OnMouseEnter()
    {
        // The view shrinks to the original size divided by zoomFactor.
        mainCamera.orthographicSize = originalSize / zoomFactor;
        // z is fixed at -10 instead of reusing the saved camera z.
        newPosition = new Vector3(transform.position.x, transform.position.y, -10);
        mainCamera.transform.position = newPosition;
    }

    void OnMouseExit()
    {
        mainCamera.orthographicSize = originalSize;
        newPosition = originalPosition;
        mainCamera.transform.position = newPosition;
    }
}
