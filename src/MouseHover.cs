/*
 * Animates one country piece on hover: MouseEnter starts a ten-frame grow with a darker hover
 * color and the country's endonym shown in the hover text, and MouseExit makes it shrink back over
 * ten frames once growth is done. The counter i drives this in Update, counting down from 11 to 1
 * while growing, holding at 1 while hovered, and counting up from -10 to 0 while shrinking.
 * SetColor derives the hover color from the sprite's current color, so code that recolors a sprite
 * calls it afterward. At rest the sorting order is chosen by name, and the hover raycast in
 * LogicScript sorts on it.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class MouseHover : MonoBehaviour
{
  public TextMeshProUGUI txtHover;
  /// <summary>
  /// Keys are the GameObject names; a second piece's trailing "1" is trimmed before the lookup.
  /// </summary>
  Dictionary<string, string[]> romanEndonyms = new Dictionary<string, string[]>()
  {
    {"Norway", new string[] {"Norge"}},
    {"Sweden", new string[] {"Sverige"}},
    {"Finland", new string[] {"Suomi"}},
    {"Russia", new string[] {"Rossiya"}},
    {"Estonia", new string[] {"Eesti"}},
    {"Latvia", new string[] {"Latvija"}},
    {"Belarus", new string[] {"Belarus"}},
    {"Ukraine", new string[] {"Ukraina"}},
    {"Kaliningrad Oblast", new string[] {"Kaliningrad Oblast"}},
    {"Lithuania", new string[] {"Lietuva"}},
    {"Poland", new string[] {"Polska"}},
    {"Slovakia", new string[] {"Slovensko"}},
    {"Hungary", new string[] {"Magyarország"}},
    {"Romania", new string[] {"România"}},
    {"Moldova", new string[] {"Moldova"}},
    {"Crimea", new string[] {"Krym"}},
    {"Germany", new string[] {"Deutschland"}},
    {"Czech", new string[] {"Česká"}},
    {"Austria", new string[] {"Österreich"}},
    {"Slovenia", new string[] {"Slovenija"}},
    {"Croatia", new string[] {"Hrvatska"}},
    {"Serbia", new string[] {"Srbija"}},
    {"Bulgaria", new string[] {"Bolgariya"}},
    {"Denmark", new string[] {"Danmark"}},
    {"Netherlands", new string[] {"Nederland"}},
    {"Belgium", new string[] {"België"}},
    {"France", new string[] {"France"}},
    {"Luxembourg", new string[] {"Luxembourg"}},
    {"Switzerland", new string[] {"Schweiz"}},
    {"Liechtenstein", new string[] {"Liechtenstein"}},
    {"Italy", new string[] {"Italia"}},
    {"Bosnia and Herzegovina", new string[] {"Bosna i Hercegovina"}},
    {"Montenegro", new string[] {"Crna Gora"}},
    {"Kosovo", new string[] {"Kosova"}},
    {"Albania", new string[] {"Shqipëria"}},
    {"North Macedonia", new string[] {"Severna Makedonija"}},
    {"Greece", new string[] {"Elláda"}},
    {"Turkey", new string[] {"Türkiye"}},
    {"Spain", new string[] {"España"}},
    {"Andorra", new string[] {"Andorra"}},
    {"Portugal", new string[] {"Portugal"}},
    {"Morocco", new string[] {"Al-Maghrib"}},
    {"Algeria", new string[] {"Al-Jazair"}},
    {"Tunisia", new string[] {"Tunis"}},
    {"Cyprus", new string[] {"Kýpros"}},
    {"Malta", new string[] {"Malta"}},
    {"San Marino", new string[] {"San Marino"}},
    {"Monaco", new string[] {"Monaco"}},
    {"Vatican", new string[] {"Vaticano"}},
    {"England", new string[] {"England"}},
    {"Also England", new string[] {"Also England"}},
    {"Also also England", new string[] {"Also also England"}},
    {"Ireland", new string[] {"Ireland"}},
    {"Iceland", new string[] {"Ísland"}}
  
  };
  public bool blnOverCountry;
  Vector3 originalScale;
  /// <summary>
  /// 0 at rest, 2 to 11 while growing, 1 when fully grown, negative while shrinking.
  /// </summary>
  int i = 0;
  bool blnLeave = false;
  /// <summary>
  /// Scale factor per frame; ten frames of 1.007 enlarge by about 7%, and the small countries'
  /// 1.055 by about 71%.
  /// </summary>
  float newScale = 1.007f;
  SpriteRenderer spriteRenderer;
  Color originalColor = Color.red;
  Color hoverColor = Color.green;
  void Start()
  {
    txtHover = GameObject.Find("Text Hover").GetComponent<TextMeshProUGUI>();
    originalScale = transform.localScale;
    spriteRenderer = GetComponent<SpriteRenderer>();
    SetColor();
    //the small countries need a larger scale step so they stay visible
    if (gameObject.name == "Andorra" || gameObject.name == "Liechtenstein" || gameObject.name == "Luxembourg"
      || gameObject.name == "San Marino" || gameObject.name == "Monaco" || gameObject.name == "Vatican")
    {
      newScale = 1.055f;
    }
    // The first Update, with i at 0, replaces this with the order chosen by name.
    spriteRenderer.sortingOrder = 3;

  }
  void Update()
  {
    // Runs ten times, from 11 down to 1, each frame multiplying the scale and lifting the piece
    // above all resting orders except 35.
    if (i > 1)
    {
      transform.localScale *= newScale;
      spriteRenderer.color = new Color(hoverColor.r, hoverColor.g, hoverColor.b, 1f);

      spriteRenderer.sortingOrder = 30;

      i--;
      txtHover.text = romanEndonyms[gameObject.name.TrimEnd('1')][0];
    }

    if (i < 0)
    {
      // Dividing by the same factor the same number of times brings the scale back to
      // originalScale.
      transform.localScale /= newScale;
      spriteRenderer.color = new Color(originalColor.r, originalColor.g, originalColor.b, 1f);
      i++;
    }
    // A leave request waits until growth has finished at 1, so every grow is paired with a shrink;
    // shrinking starts on the next frame.
    if (blnLeave)
    {
      if (i == 1)
      {
        i = -10;
      }

    }

    // At rest the order is set by name: second pieces of small countries get 35, their main pieces
    // 3, Russia 2 and all others 1, and higher orders win the raycast in LogicScript.
    if (i == 0)
    {
      blnLeave = false;

      if (gameObject.name == "Andorra1" || gameObject.name == "Liechtenstein1" || gameObject.name == "Luxembourg1"
      || gameObject.name == "San Marino1" || gameObject.name == "Monaco1" || gameObject.name == "Vatican1"
      || gameObject.name == "Kaliningrad Oblast1" || gameObject.name == "Kosovo1")
      {
        spriteRenderer.sortingOrder = 35;

      }
      else if (gameObject.name == "Andorra" || gameObject.name == "Liechtenstein" || gameObject.name == "Luxembourg"
      || gameObject.name == "San Marino" || gameObject.name == "Monaco" || gameObject.name == "Vatican"
      || gameObject.name == "Kaliningrad Oblast" || gameObject.name == "Kosovo")
      {
        spriteRenderer.sortingOrder = 3;

      }
      else if (gameObject.name == "Russia")
      {
        spriteRenderer.sortingOrder = 2;
      }
      else
      {
        spriteRenderer.sortingOrder = 1;
      }
    }

  }
  public void SetColor()
  {

    originalColor = spriteRenderer.color;

    // A white sprite gets a hover shade 0.5 darker and any other color one 0.2 darker: white gives
    // mid grey, and (0.9, 0.3, 0.3) gives (0.7, 0.1, 0.1).
    if (originalColor == new Color(1f, 1f, 1f, 1f))
    {
      hoverColor = new Color(originalColor.r - 0.5f, originalColor.g - 0.5f, originalColor.b - 0.5f, 1f);
    }
    else
    {
      hoverColor = new Color(originalColor.r - 0.2f, originalColor.g - 0.2f, originalColor.b - 0.2f, 1f);
    }
  }
  public void MouseEnter()
  {
    // Enters only for a visible piece, when no StonePanel reports the cursor over it, and only
    // from rest, so the calls LogicScript makes every frame do not restart the grow.
    if (spriteRenderer.enabled && blnOverCountry)
    {
      bool blnCanEnter = true;
      foreach (StonePanel stonePanel in FindObjectsOfType<StonePanel>())
      {
        if (stonePanel.blnOverPanel)
        {
          blnCanEnter = false;
        }
      }
      if (i == 0 & blnCanEnter)
      {
        i = 11;
      }
    }


  }
  public void MouseExit()
  {
    // Only sets a flag; Update turns it into a shrink once growth has finished.
    blnLeave = true;
  }
}
