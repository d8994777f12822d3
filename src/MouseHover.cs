using TMPro;
using UnityEngine;

public class MouseHover : MonoBehaviour
{
    SpriteRenderer MainCountry;

    TextMeshProUGUI txtHover;

    void Start()
    {
        txtHover = GameObject.Find("Text Hover").GetComponent<TextMeshProUGUI>();
        MainCountry = GetComponent<SpriteRenderer>();
    }

    public bool blnOverCountry = false;

    /// <summary>
    /// Alpha 0.4 marks a country the cursor is not directly over; the one actually under it gets
    /// 0.8 and its name in the hover text.
    /// </summary>
    public void MouseEnter()
    {
        MainCountry.color = new Color(MainCountry.color.r, MainCountry.color.g, MainCountry.color.b, 0.4f);
        if(blnOverCountry == true)
        {
            MainCountry.color = new Color(MainCountry.color.r, MainCountry.color.g, MainCountry.color.b, 0.8f);

            string hoverText = gameObject.name;
            if (hoverText.EndsWith("1"))
            {
                hoverText = hoverText.Trim('1');
            }
            txtHover.text = hoverText;
        }
        
    }

    public void MouseExit()
    {
        // A country left at full alpha is returned to its set colour, any other is dimmed to 0.15.
        if (MainCountry.color.a != 1f)
        {
            MainCountry.color = new Color(MainCountry.color.r, MainCountry.color.g, MainCountry.color.b, 0.15f);
        }
        else
        {
            SetColor();
        }

        // The hover text is cleared only when the cursor is not over this country.
        if (blnOverCountry == false)
        {
            txtHover.text = "";
        }
    }

    public void SetColor()
    {
    }
}
