/*
 * Pans an orthographic camera by dragging with the left mouse button and zooms it toward the
 * cursor with the scroll wheel, keeping the view inside the map sprite's rectangle. Awake records
 * the map edges once. Start finds the LogicScript whose menu flag gates all input each frame.
 * Every camera move passes through ClampCamera.
 */
using UnityEngine;

public class CameraZoom : MonoBehaviour
{
    public float zoomSpeed = 10f;
    public float minZoom = 1f;
    public float maxZoom = 20f;
    public Camera cam;
    public SpriteRenderer mapRenderer;
    private float mapMinX, mapMaxX, mapMinY, mapMaxY;
    private Vector3 dragOrigin;

    private Vector3 direction;
    private float zoomFactor;
    /// <summary>
    /// Frames left in the current zoom step; starting at 100 keeps the zoom idle until the first
    /// scroll sets it to 0.
    /// </summary>
    private int i = 100;
    private float newSize;

    LogicScript LogicScript;

    void Awake()
    {
        // Set map boundaries based on the sprite
        mapMinX = mapRenderer.transform.position.x - mapRenderer.bounds.size.x / 2f;
        mapMaxX = mapRenderer.transform.position.x + mapRenderer.bounds.size.x / 2f;
        mapMinY = mapRenderer.transform.position.y - mapRenderer.bounds.size.y / 2f;
        mapMaxY = mapRenderer.transform.position.y + mapRenderer.bounds.size.y / 2f;
    }

    void Start()
    {
        LogicScript = GameObject.Find("Logic Manager").GetComponent<LogicScript>();
    }
    void Update()
    {
        if(LogicScript.blnMenuVisible == false)
        {
            AdjustCamera();
        }
    }

    void AdjustCamera()
    {
        if (Input.GetMouseButtonDown(0))
        {
            dragOrigin = cam.ScreenToWorldPoint(Input.mousePosition);
        }
        if (Input.GetMouseButton(0))
        {
            // Moving the camera by the gap between the grab point and the cursor's current world
            // point puts the grabbed spot back under the cursor.
            Vector3 difference = dragOrigin - cam.ScreenToWorldPoint(Input.mousePosition);
            cam.transform.position = ClampCamera(cam.transform.position + difference);
        }

        float scroll = Input.GetAxis("Mouse ScrollWheel");
        if (scroll != 0)
        {
            i = 0;
            direction = cam.ScreenToWorldPoint(Input.mousePosition) - cam.transform.position;
            // Each scroll is spread over ten frames: a scroll of 0.1 with zoomSpeed 10 gives -0.1
            // per frame, so the size shrinks by 1 in total.
            zoomFactor = -scroll * zoomSpeed / 10;
        }
        if (i < 10)
        {
            newSize = Mathf.Clamp(cam.orthographicSize + zoomFactor, minZoom, maxZoom);
            cam.orthographicSize = newSize;
            // At a zoom limit the size stops changing, so the camera is not shifted; otherwise it
            // moves along the cursor direction, toward the cursor when zooming in because
            // zoomFactor is then negative.
            if(cam.orthographicSize != minZoom && cam.orthographicSize != maxZoom)
            {
                cam.transform.position = ClampCamera(cam.transform.position - (direction * zoomFactor / newSize));
            }
            i++;
        }
    }

    Vector3 ClampCamera(Vector3 targetPosition)
    {
        float camHeight = cam.orthographicSize;
        float camWidth = cam.orthographicSize * cam.aspect;

        // Half the view's height is orthographicSize and half its width is that times aspect, so
        // the camera centre is kept that far inside each map edge.
        float minX = mapMinX + camWidth;
        float maxX = mapMaxX - camWidth;
        float minY = mapMinY + camHeight;
        float maxY = mapMaxY - camHeight;
        float newX = Mathf.Clamp(targetPosition.x, minX, maxX);
        float newY = Mathf.Clamp(targetPosition.y, minY, maxY);


        return new Vector3(newX, newY, targetPosition.z);
    }
}
