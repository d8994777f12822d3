/*
 * Tracks whether the pointer is over this UI element and pauses hover effects while it is.
 * Entering calls MouseExit on the MouseHover objects gathered at Start, and leaving calls
 * MouseEnter on them.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class StonePanel : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
  public bool blnOverPanel;
  MouseHover[] MouseHoverInstances;
  void Start()
  {
    // The search runs once, so MouseHover objects created after Start are not notified.
    MouseHoverInstances = FindObjectsOfType<MouseHover>();
  }
  public void OnPointerEnter(PointerEventData eventData)
  {
    blnOverPanel = true;
    foreach (MouseHover mouseHoverInstance in MouseHoverInstances)
    {
      mouseHoverInstance.MouseExit();
    }
  }

  public void OnPointerExit(PointerEventData eventData)
  {
    blnOverPanel = false;
    foreach (MouseHover mouseHoverInstance in MouseHoverInstances)
    {
      mouseHoverInstance.MouseEnter();
    }
  }
}
