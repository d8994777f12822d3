/*
 * Runs a route-guessing game on a map of country sprites: the player types a start country, then a
 * goal that does not border it, then countries meant to link the two. Try moves through these
 * three stages by intClickCounter, turning typed names into nearCountries keys, either directly
 * when English is on or through romanEndonyms. ShortestPath sets the guess allowance, and
 * TryCountry with CrunchPath walks tiers of guessed countries outward from the start to see
 * whether they reach the goal. Update also sends mouse hover to the topmost country sprite's
 * MouseHover, and the menu flag kept here is read by CameraZoom.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;

public class LogicScript : MonoBehaviour
{
    public TMP_InputField txtCountry;
    public TextMeshProUGUI txtGameText;
    public TextMeshProUGUI txtGuesses;
    public TextMeshProUGUI txtHover;
    public TextMeshProUGUI txtAdditional;
    public Toggle toggleEnglish;

    /// <summary>
    /// Changed only by HideMenu; CameraZoom reads it to block camera input while the menu shows.
    /// </summary>
    public bool blnMenuVisible = true;
    /// <summary>
    /// strHoveredCountry is the piece under the cursor this frame and strTrailingHovered the one
    /// from the previous frame; both must name existing objects because Update looks them up with
    /// GameObject.Find.
    /// </summary>
    string strHoveredCountry = "Norway";
    string strTrailingHovered = "Norway";
    bool blnWin = false;
    bool blnEnglish = true;
    /// <summary>
    /// Stays true until the NORLETEC video ends, and while it is true Enter does nothing.
    /// </summary>
    bool blnNORLETEC = true;
    int intGuessesLeft;
    int intGuessCounter;
    /// <summary>
    /// Stage of Try: 2 waits for the start country, 1 for the goal, 0 for guesses.
    /// </summary>
    int intClickCounter = 2;
    /// <summary>
    /// Pass count of the crunch loop; CrunchPath sets it to intGuessCounter on a win so the loop
    /// ends early.
    /// </summary>
    int crunchCounter;

    string strFrom;
    string strTo;
    string strEntry;

    List<GameObject> hideableMenu = new List<GameObject>();

    readonly Dictionary<string, string[]> nearCountries = new()
    {
            {"Guesses", new string[] { }}, // Stores all guesses, used to check path crunches
            {"Norway", new[] { "Sweden", "Finland", "Russia" }},
            {"Sweden", new[] { "Norway", "Finland" }},
            {"Finland", new[] { "Norway", "Sweden", "Russia" }},
            {"Russia", new[] { "Norway", "Finland", "Estonia", "Latvia", "Belarus", "Ukraine" }},
            {"Estonia", new[] { "Russia", "Latvia" }},
            {"Latvia", new[] { "Estonia", "Russia", "Belarus", "Lithuania" }},
            {"Belarus", new[] { "Latvia", "Lithuania", "Russia", "Ukraine", "Poland" }},
            {"Ukraine", new[] { "Belarus", "Russia", "Poland", "Moldova", "Slovakia", "Hungary", "Romania" }},
            {"Kaliningrad Oblast", new[] { "Lithuania", "Poland" }},
            {"Lithuania", new[] { "Latvia", "Belarus", "Kaliningrad Oblast", "Poland" }},
            {"Poland", new[] { "Germany", "Czech", "Slovakia", "Ukraine", "Belarus", "Lithuania", "Kaliningrad Oblast" }},
            {"Slovakia", new[] { "Poland", "Czech", "Austria", "Hungary", "Ukraine" }},
            {"Hungary", new[] { "Slovakia", "Austria", "Ukraine", "Romania", "Serbia", "Croatia", "Slovenia" }},
            {"Romania", new[] { "Ukraine", "Moldova", "Hungary", "Serbia", "Bulgaria" }},
            {"Moldova", new[] { "Romania", "Ukraine" }},
            {"Germany", new[] { "Denmark", "Poland", "Czech", "Austria", "Switzerland", "France", "Luxembourg", "Belgium", "Netherlands" }},
            {"Czech", new[] { "Germany", "Poland", "Slovakia", "Austria" }},
            {"Austria", new[] { "Germany", "Czech", "Slovakia", "Hungary", "Slovenia", "Italy", "Switzerland", "Liechtenstein" }},
            {"Slovenia", new[] { "Italy", "Austria", "Hungary", "Croatia" }},
            {"Croatia", new[] { "Slovenia", "Hungary", "Serbia", "Bosnia and Herzegovina", "Montenegro" }},
            {"Serbia", new[] { "Hungary", "Romania", "Bulgaria", "North Macedonia", "Croatia", "Bosnia and Herzegovina", "Montenegro", "Kosovo" }},
            {"Bulgaria", new[] { "Romania", "Serbia", "North Macedonia", "Greece", "Turkey" }},
            {"Denmark", new[] { "Germany" }},
            {"Netherlands", new[] { "Belgium", "Germany" }},
            {"Belgium", new[] { "Netherlands", "Germany", "Luxembourg", "France" }},
            {"France", new[] { "Belgium", "Luxembourg", "Germany", "Switzerland", "Italy", "Monaco", "Spain", "Andorra" }},
            {"Luxembourg", new[] { "Belgium", "Germany", "France" }},
            {"Switzerland", new[] { "France", "Germany", "Italy", "Austria", "Liechtenstein" }},
            {"Liechtenstein", new[] { "Switzerland", "Austria" }},
            {"Italy", new[] { "France", "Switzerland", "Austria", "Slovenia", "San Marino", "Vatican" }},
            {"Bosnia and Herzegovina", new[] { "Croatia", "Serbia", "Montenegro" }},
            {"Montenegro", new[] { "Bosnia and Herzegovina", "Serbia", "Kosovo", "Albania", "Croatia" }},
            {"Kosovo", new[] { "Montenegro", "Serbia", "North Macedonia", "Albania" }},
            {"Albania", new[] { "Montenegro", "Kosovo", "North Macedonia", "Greece" }},
            {"North Macedonia", new[] { "Kosovo", "Serbia", "Bulgaria", "Greece", "Albania" }},
            {"Greece", new[] { "Albania", "North Macedonia", "Bulgaria", "Turkey" }},
            {"Turkey", new[] { "Greece", "Bulgaria", "Cyprus" }},
            {"Spain", new[] { "Portugal", "France", "Andorra", "Morocco" }},
            {"Andorra", new[] { "France", "Spain" }},
            {"Portugal", new[] { "Spain" }},
            {"Morocco", new[] { "Spain", "Algeria" }},
            {"Algeria", new[] { "Morocco", "Tunisia" }},
            {"Tunisia", new[] { "Algeria" }},
            {"Cyprus", new[] { "Turkey" }},
            {"San Marino", new[] { "Italy" }},
            {"Vatican", new[] { "Italy" }},
            {"Monaco", new[] { "France" }}
    };

    /// <summary>
    /// Maps each accepted endonym, with and without diacritics, to its nearCountries key in element
    /// 0; some entries equal the English name, so those names are accepted whichever way the toggle
    /// is set.
    /// </summary>
    readonly Dictionary<string, string[]> romanEndonyms = new()
    {
            {"Norge", new[] {"Norway"}},
            {"Sverige", new[] {"Sweden"}},
            {"Suomi", new[] {"Finland"}},
            {"Rossiya", new[] {"Russia"}},

            {"Eesti", new[] {"Estonia"}},
            {"Latvija", new[] {"Latvia"}},
            {"Belarus", new[] {"Belarus"}},
            {"Ukraina", new[] {"Ukraine"}},
            {"Kaliningrad Oblast", new[] {"Kaliningrad Oblast"}},
            {"Lietuva", new[] {"Lithuania"}},
            {"Polska", new[] {"Poland"}},
            {"Slovensko", new[] {"Slovakia"}},
            {"Magyarország", new[] {"Hungary"}},
            {"Magyarorszag", new[] {"Hungary"}},
            {"România", new[] {"Romania"}},
            {"Romania", new[] {"Romania"}},
            {"Moldova", new[] {"Moldova"}},

            {"Deutschland", new[] {"Germany"}},
            {"Česká", new[] {"Czech"}},
            {"Ceska", new[] {"Czech"}},
            {"Österreich", new[] {"Austria"}},
            {"Osterreich", new[] {"Austria"}},

            {"Slovenija", new[] {"Slovenia"}},
            {"Hrvatska", new[] {"Croatia"}},
            {"Srbija", new[] {"Serbia"}},
            {"Bolgariya", new[] {"Bulgaria"}},
            {"Danmark", new[] {"Denmark"}},
            {"Nederland", new[] {"Netherlands"}},
            {"België", new[] {"Belgium"}},
            {"Belgie", new[] {"Belgium"}},
            {"France", new[] {"France"}},
            {"Luxembourg", new[] {"Luxembourg"}},
            {"Schweiz", new[] {"Switzerland"}},
            {"Liechtenstein", new[] {"Liechtenstein"}},
            {"Italia", new[] {"Italy"}},

            {"Bosna i Hercegovina", new[] {"Bosnia and Herzegovina"}},
            {"Crna Gora", new[] {"Montenegro"}},
            {"Kosova", new[] {"Kosovo"}},
            {"Shqipëria", new[] {"Albania"}},
            {"Shqiperia", new[] {"Albania"}},
            {"Severna Makedonija", new[] {"North Macedonia"}},
            {"Elláda", new[] {"Greece"}},
            {"Ellada", new[] {"Greece"}},
            {"Türkiye", new[] {"Turkey"}},
            {"Turkiye", new[] {"Turkey"}},

            {"España", new[] {"Spain"}},
            {"Espana", new[] {"Spain"}},
            {"Andorra", new[] {"Andorra"}},
            {"Portugal", new[] {"Portugal"}},

            {"Al-Maghrib", new[] {"Morocco"}},
            {"Al-Jazair", new[] {"Algeria"}},
            {"Tunis", new[] {"Tunisia"}},

            {"Kýpros", new[] {"Cyprus"}},
            {"Kypros", new[] {"Cyprus"}},
            {"San Marino", new[] {"San Marino"}},
            {"Città del Vaticano", new[] {"Vatican"}},
            {"Citta del Vaticano", new[] {"Vatican"}},
            {"Vaticano", new[] {"Vatican"}},
            {"Monaco", new[] {"Monaco"}}
    };

    /// <summary>
    /// Three rotating tiers of guessed countries used by CrunchPath, keyed by the tier number as a
    /// string.
    /// </summary>
    readonly Dictionary<string, string[]> pathCrunching = new()
    {
        {"0", new string[]{ }},
        {"1", new string[]{ }},
        {"2", new string[]{ }},
    };

    // Start is called before the first frame update
    void Start()
    {
        // GameObject.FindGameObjectsWithTag returns only active objects, so the menu items must be
        // active here to be hidden and shown later.
        hideableMenu.AddRange(GameObject.FindGameObjectsWithTag("HideableMenu"));

        VideoPlayer vPlayer = GameObject.Find("NORLETEC").GetComponent<VideoPlayer>();
        if(vPlayer != null)
        {
            // OnVideoFinished runs when the video reaches its end point.
            vPlayer.loopPointReached += OnVideoFinished;
        }
    }
    void OnVideoFinished(VideoPlayer vp)
    {
        // GameObject.Find returns only active objects, so both must still be active when the video
        // ends.
        GameObject.Find("Screen").SetActive(false);
        GameObject.Find("Panel (3)").SetActive(false);
        blnNORLETEC = false;
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Return))
        {
            // Enter first starts the game from the menu, then submits entries; both wait for the
            // video to finish.
            if (blnMenuVisible && !blnNORLETEC)
            {
                Play();
            }
            else if (!blnNORLETEC)
            {
                Try();
            }
        }

        RaycastHit2D[] hits = Physics2D.GetRayIntersectionAll(Camera.main.ScreenPointToRay(Input.mousePosition));
        if (hits.Length != 0)
        {
            // Every 2D collider under the cursor is hit, and sorting by highest sortingOrder puts
            // the piece drawn on top at hits[0]; MouseHover raises a hovered piece to 30 and the
            // second pieces of small countries to 35.
            System.Array.Sort(hits, (a, b) => b.collider.gameObject.GetComponent<SpriteRenderer>().sortingOrder.CompareTo(a.collider.gameObject.GetComponent<SpriteRenderer>().sortingOrder));
            strHoveredCountry = hits[0].collider.gameObject.name;
            // Second pieces carry a trailing 1 in their name; trimming it sends the hover to the
            // main object, so both pieces act as one country.
            if (strHoveredCountry.EndsWith("1"))
            {
                strHoveredCountry = strHoveredCountry.Trim('1');
            }
            MouseHover hoveredCountry = GameObject.Find(strHoveredCountry).GetComponent<MouseHover>();
            hoveredCountry.blnOverCountry = true;
            hoveredCountry.MouseEnter();
        }
        else
        {
            // With nothing under the cursor, the last hovered country is told to leave on every
            // frame.
            MouseHover hoveredCountry = GameObject.Find(strHoveredCountry).GetComponent<MouseHover>();
            hoveredCountry.blnOverCountry = false;
            hoveredCountry.MouseExit();
        }

        // When the cursor moves straight from one country to another, the previous one gets its
        // leave call here.
        if (strTrailingHovered != strHoveredCountry)
        {
            MouseHover trailingCountry = GameObject.Find(strTrailingHovered).GetComponent<MouseHover>();
            trailingCountry.blnOverCountry = false;
            trailingCountry.MouseExit();
        }
        strTrailingHovered = strHoveredCountry;
    }

    public void Play()
    {
        HideMenu(0);
    }

    public void Restart()
    {
        // Returns to the start-country stage; the guess list and all three tiers are emptied so
        // old guesses cannot link a new route.
        txtCountry.text = string.Empty;
        txtGameText.text = "Get from ";
        txtGuesses.text = "Guesses: ?";
        blnWin = false;
        intClickCounter = 2;
        nearCountries["Guesses"] = new string[] { };
        pathCrunching["0"] = new string[] { };
        pathCrunching["1"] = new string[] { };
        pathCrunching["2"] = new string[] { };

        MapVisible(1);
        // Must follow MapVisible; it whitens the sprites and then refreshes every MouseHover's
        // colors from them.
        MapUncolored();
        HideMenu(1);
    }
    
    public void Try()
    {
        if(intClickCounter == 2)
        {
            // The language toggle is read only here, so it stays fixed for the whole round.
            blnEnglish = toggleEnglish.isOn;

            string strFirst = "";
            // English names count only with the toggle on; otherwise the endonym table is tried,
            // and an unknown name leaves the string empty so nothing changes.
            if (nearCountries.ContainsKey(txtCountry.text) && blnEnglish)
            {
                strFirst = txtCountry.text;
            }
            else if (romanEndonyms.ContainsKey(txtCountry.text))
            {
                strFirst = romanEndonyms[txtCountry.text][0];
            }

            if (strFirst != "")
            {
                strFrom = strFirst;
                // The prompt shows the text as typed, not the key it matched.
                txtGameText.text += txtCountry.text + " to ";
                intClickCounter = 1;
                txtHover.text = txtCountry.text;
                // Coloring before SetColor makes the new color the country's base for its hover
                // shade.
                CountryColor(strFirst, 0.9f, 0.3f, 0.3f);
                GameObject.Find(strFirst).GetComponent<MouseHover>().SetColor();
            }
        }else if(intClickCounter == 1)
        {
            string strSecond = "";
            if (nearCountries.ContainsKey(txtCountry.text) && blnEnglish)
            {
                strSecond = txtCountry.text;
            }
            else if (romanEndonyms.ContainsKey(txtCountry.text))
            {
                strSecond = romanEndonyms[txtCountry.text][0];
            }

            // The goal must differ from the start and not border it; the empty check comes first,
            // so the nearCountries lookup never gets an empty key.
            if (strSecond != strFrom && strSecond != "" && !nearCountries[strSecond].Contains(strFrom))
            {
                strTo = strSecond;
                txtGameText.text += txtCountry.text;
                intClickCounter = 0;
                txtHover.text = txtCountry.text;

                // Allowed guesses are the countries strictly between start and goal on the
                // shortest route plus the extra count typed in; e.g. a route of 4 with 1 extra
                // gives 3. An extra count that is not a whole number counts as 0.
                int.TryParse(txtAdditional.text, out int intExtra);
                intGuessesLeft = ShortestPath(nearCountries, strFrom, strTo).Count - 2 + intExtra;
                // Caps the crunch loop at the square of the allowance plus one passes; 3 guesses
                // give 10 passes.
                intGuessCounter = (intGuessesLeft * intGuessesLeft) + 1;
                txtGuesses.text = "Guesses: " + intGuessesLeft;

                // All tagged map pieces are hidden, then only the start and goal are shown again.
                MapVisible(0);
                CountryAppear(strFrom);
                CountryAppear(strTo);

                CountryColor(strSecond, 0.3f, 0.3f, 0.9f);
                GameObject.Find(strSecond).GetComponent<MouseHover>().SetColor();
            }
        }else
        {
            // Guesses follow the same name rules as the start and goal; an unknown name is dropped
            // without costing a guess.
            if (nearCountries.ContainsKey(txtCountry.text) && blnEnglish)
            {
                TryCountry(txtCountry.text);
            }else if (romanEndonyms.ContainsKey(txtCountry.text))
            {
                TryCountry(romanEndonyms[txtCountry.text][0]);
            }
        }
    }

    void TryCountry(string strCountry)
    {
        // Naming the start or goal again costs no guess, and a won or lost round takes no more.
        if (strCountry != strFrom && strCountry != strTo && !blnWin && intGuessesLeft > 0)
        {
            // The guessed country is revealed and recolored, then SetColor takes that color as its
            // hover base.
            CountryAppear(strCountry);
            CountryColor(strCountry, 0.05f, 0.43f, 0.43f);
            GameObject.Find(strCountry).GetComponent<MouseHover>().SetColor();
            txtHover.text = txtCountry.text;

            intGuessesLeft -= 1;
            txtGuesses.text = "Guesses: " + intGuessesLeft;
            // Every accepted guess is stored, repeats included, and the tiers are rebuilt from
            // this list on each guess.
            nearCountries["Guesses"] = nearCountries["Guesses"].Append(strCountry).ToArray();
            // The first tier is the guesses that border the start.
            pathCrunching["0"] = nearCountries["Guesses"].Where(g => nearCountries[strFrom].Contains(g)).ToArray();


            crunchCounter = 0;

            // Each pass moves the tiers three steps outward. For example, with start Norway, goal
            // Estonia and the guess Russia, tier 0 is Russia, which borders Estonia, so the first
            // call sets the win.
            while (crunchCounter < intGuessCounter)
            {
                CrunchPath(0, 1, 2);
                CrunchPath(1, 2, 0);
                CrunchPath(2, 0, 1);

                crunchCounter++;
            }


            // The win is checked before the loss, so a last guess that completes the route wins
            // even with no guesses left.
            if (blnWin == true)
            {

                txtGameText.text = "You win. Enjoy relevant success.";
                MapVisible(1);
                return;
            }
            if (intGuessesLeft == 0)
            {
                txtGameText.text = "You lose. Be dissatisfied.";
                MapVisible(1);
            }
        }
      
    }

    /// <summary>
    /// intVisible 0 hides and any other value shows; the flag is set only inside the loop, so with
    /// no menu objects it keeps its value.
    /// </summary>
    void HideMenu(int intVisible)
    {
        foreach (var hideableObject in hideableMenu)
        {
            if (intVisible == 0)
            {
                hideableObject.SetActive(false);
                blnMenuVisible = false;
            }
            else
            {
                hideableObject.SetActive(true);
                blnMenuVisible = true;
            }
        }
    }

    void CountryAppear(string strCountry)
    {
        GameObject.Find(strCountry).GetComponent<SpriteRenderer>().enabled = true;
    }
    void CountryColor(string strCountry, float r, float g, float b)
    {
        SpriteRenderer currentCountry = GameObject.Find(strCountry).GetComponent<SpriteRenderer>();
        currentCountry.color = new Color(r, g, b, 1);
    }
    /// <summary>
    /// Same 0-or-other rule as HideMenu, applied to Hideable-tagged sprites; only the renderer is
    /// switched, so the objects stay findable by GameObject.Find.
    /// </summary>
    void MapVisible(int intVisible)
    {
        foreach (SpriteRenderer sr in GameObject.FindObjectsOfType<SpriteRenderer>())
        {
            if (sr.gameObject.CompareTag("Hideable"))
            {
                if (intVisible == 0)
                {
                    sr.enabled = false;
                }
                else
                {
                    sr.enabled = true;
                }
            }
        }
    }
    /// <summary>
    /// Colors are reset to white before SetColor runs, because SetColor reads the current color as
    /// the base for the hover shade.
    /// </summary>
    void MapUncolored()
    {
        foreach (SpriteRenderer sr in GameObject.FindObjectsOfType<SpriteRenderer>())
        {
            if (sr.gameObject.CompareTag("Hideable"))
            {
                sr.color = new Color(1, 1, 1, 1);
            }
        }
        foreach (MouseHover sr in GameObject.FindObjectsOfType<MouseHover>())
        {
            sr.SetColor();
        } 
    }


    /// <summary>
    /// Moves the walk one tier outward, with a as the current tier and b refilled with the next. It
    /// first drops from a any country still held in b, which at that point holds the tier from two
    /// steps back, so the walk does not return to it. Then b is rebuilt from the guesses bordering
    /// each country in a, and any country in a that borders strTo ends the round as a win.
    /// </summary>
    void CrunchPath(int a, int b, int c)
    {
        foreach (string guess in pathCrunching[b.ToString()])
        {
            if (pathCrunching[a.ToString()].Contains(guess))
            {
                List<string> tempCrunch = pathCrunching[a.ToString()].ToList();
                tempCrunch.Remove(guess);
                pathCrunching[a.ToString()] = tempCrunch.ToArray();
            }
        }
        pathCrunching[b.ToString()] = new string[] { };
        foreach (var other in pathCrunching[a.ToString()])
        {
            if (other != "")
            {
                // Guesses bordering any country of the newest tier become the next tier, which is
                // emptied once a pass and added to for each country.
                List<string> tempPath = nearCountries["Guesses"].Where(g => nearCountries[other].Contains(g)).Select(g => g.TrimStart(',')).ToList();
                pathCrunching[b.ToString()] = pathCrunching[b.ToString()].Union(tempPath).ToArray();
            }

            // Stopping works by pushing crunchCounter to the cap, so the remaining CrunchPath
            // calls of the current pass still run.
            if (nearCountries[other].Contains(strTo))
            {
                blnWin = true;
                crunchCounter = intGuessCounter;
            }
        }
    }

    /// <summary>
    /// Breadth-first search over the border lists that returns the names from start to end, both
    /// included, or null when end is unreachable. Each country is marked visited when queued, so it
    /// is queued once and the first path that reaches end has the fewest steps; Norway to Estonia
    /// gives Norway, Russia, Estonia. The Guesses entry is never reached, since no border list
    /// names it.
    /// </summary>
    static List<string> ShortestPath(Dictionary<string, string[]> nearCountries, string start, string end)
    {
        Queue<List<string>> queue = new Queue<List<string>>();
        HashSet<string> visited = new HashSet<string>();

        queue.Enqueue(new List<string>() { start });
        visited.Add(start);

        while (queue.Count > 0)
        {
            List<string> path = queue.Dequeue(); //current location
            string current = path.Last();

            if (current == end)
            {
                return path;
            }

            if (nearCountries.ContainsKey(current) == true)
            {
                foreach (string next in nearCountries[current])
                {
                    if (!visited.Contains(next))
                    {
                        List<string> newPath = new List<string>(path);
                        newPath.Add(next);

                        queue.Enqueue(newPath);
                        visited.Add(next);
                    }
                }
            }
        }

        return null; // No path found
    }

}
