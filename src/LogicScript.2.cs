using UnityEngine;

/// <summary>
/// Empty behaviour with no fields or methods; attaching it changes nothing at runtime.
/// </summary>
public class LogicScript : MonoBehaviour
{
  
}
