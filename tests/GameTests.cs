/*
 * Drives a Host with the command lines a player types, then checks the printed changes and scene
 * listings. Play(host, ...) joins the outputs of several Runs. Play(...) with no host makes a
 * fresh one and first plays toGame. Round sets the extra guesses, start and goal, plays each guess
 * with a return, and ends with a show.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// The scene is one, as in Unity, so the tests take turns.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests
{
    // The intro's video ends and Return hides the menu.
    static readonly string[] toGame = { "wait 5", "return" };

    static string Play(Host host, params string[] lines)
    {
        return string.Concat(lines.Select(host.Run));
    }

    static string Play(params string[] lines)
    {
        return Play(new Host(), toGame.Concat(lines).ToArray());
    }

    static string Round(string from, string to, int extra, params string[] guesses)
    {
        // For example, Round("Germany", "Hungary", 1, "Austria") plays extra 1, type Germany,
        // return, type Hungary, return, type Austria, return and show.
        string[] lines = { "extra " + extra, "type " + from, "return", "type " + to, "return" };
        return Play(lines.Concat(guesses.SelectMany(g => new[] { "type " + g, "return" })).Append("show").ToArray());
    }

    [Fact]
    public void IntroIgnoresReturnUntilTheVideoEnds()
    {
        Host host = new Host();
        // After return and wait 3 the clip has run four of its five frames, so the early return
        // must not hide the menu; the next frame ends the clip.
        Assert.DoesNotContain("menu: hidden", Play(host, "return", "wait 3"));
        Assert.Contains("intro: hidden", Play(host, "wait 1"));
        Assert.Contains("menu: hidden", host.Run("return"));
    }

    [Fact]
    public void PlayHidesTheMenuAndUnlocksTheCamera()
    {
        Host host = new Host();
        // Before play, the scroll is expected to leave the camera at its start.
        Assert.Contains("camera at (0, 0) size 5", Play(host, "wait 5", "scroll 0.1", "wait 9", "show"));
        Assert.Contains("menu: hidden", host.Run("play"));
        // The newline pins the size to exactly 4.
        Assert.Contains(" size 4\n", Play(host, "scroll 0.1", "wait 9", "show"));
    }

    [Fact]
    public void RoundSetUpTakesKnownNamesAndAGoalThatDoesNotBorderTheStart()
    {
        // Narnia is unknown and Austria borders the start, so both are expected to be refused,
        // leaving the goal blank until Magyarorszag.
        string output = Play("extra 1", "type Narnia", "return", "type Deutschland", "return", "type Germany", "return",
            "type Austria", "return", "type Magyarorszag", "return", "show");
        Assert.Contains("game: Get from Deutschland to \n", output);
        Assert.Contains("game: Get from Deutschland to Magyarorszag\nguesses: Guesses: 2\n", output);
        string[] shown = output.Split('\n').Where(l => l.Contains(": colour")).ToArray();
        // Show lists every enabled country sprite, so these two lines mean the other 60 are
        // expected hidden.
        Assert.Equal(new[] { "Hungary: colour (0.3, 0.3, 0.9, 1)", "Germany: colour (0.9, 0.3, 0.3, 1)" }, shown.Select(l => l.Split(" scale")[0]));
        // An empty extra field counts as no extra guesses.
        Assert.EndsWith("guesses: Guesses: 1\nhover: Hungary\n", Play("extra", "type Germany", "return", "type Hungary", "return"));
    }

    [Fact]
    public void EnglishNamesCountOnlyWithTheToggleOn()
    {
        string output = Play("english off", "type Germany", "return", "type Deutschland", "return");
        Assert.DoesNotContain("Get from Germany", output);
        Assert.Contains("game: Get from Deutschland to \n", output);
    }

    [Fact]
    public void GuessesShowAndCountUntilTheChainWins()
    {
        string output = Round("Germany", "Hungary", 1, "Germany", "Poland", "Hungary", "Austria");
        Assert.Contains("guesses: Guesses: 1\n", output);
        Assert.Contains("game: You win. Enjoy relevant success.", output);
        Assert.Contains("guesses: Guesses: 0\n", output);
        Assert.Contains("Poland: colour (0.05, 0.43, 0.43, 1)", output);
        Assert.Contains("Norway: colour (1, 1, 1, 1)", output);
        // Cyprus is reached through Turkey, and a won round takes no more guesses.
        Assert.Contains("game: You win.", Round("Greece", "Cyprus", 0, "Turkey"));
        // The chain is won at Austria, so the later Poland guess must not take the count to 0.
        Assert.DoesNotContain("Guesses: 0", Round("Germany", "Hungary", 1, "Austria", "Poland"));
    }

    [Fact]
    public void NoGuessesLeftLoses()
    {
        string output = Round("Germany", "Hungary", 0, "Poland", "Austria");
        Assert.Contains("game: You lose. Be dissatisfied.", output);
        Assert.DoesNotContain("You win", output);
        Assert.DoesNotContain("Guesses: -1", output);
    }

    [Fact]
    public void AnExtraGuessDoesNotHideAFinishedChain()
    {
        string output = Round("Germany", "Hungary", 2, "Czech", "Denmark", "Slovakia");
        Assert.Contains("game: You win. Enjoy relevant success.", output);
        Assert.DoesNotContain("You lose", output);
    }

    [Fact]
    public void RestartResetsTheRoundAndShowsTheMapAndMenu()
    {
        string[] round = { "extra 1", "type Germany", "return", "type Hungary", "return" };
        string output = Play(round.Concat(new[] { "type Austria", "return", "restart" }).ToArray());
        // Restart is expected to bring back the constructor's texts and show the menu.
        Assert.EndsWith("game: Get from \nguesses: Guesses: ?\nmenu: shown\n", output);
        output = Play(round.Concat(new[] { "restart", "show", "return" }).Concat(round).Concat(new[] { "type Poland", "return" }).ToArray());
        // The 62 sprites are 54 countries plus 8 second pieces, so every country sprite is
        // expected white and listed.
        Assert.Equal(62, output.Split('\n').Count(l => l.Contains(": colour (1, 1, 1, 1) scale")));
        Assert.DoesNotContain("You win", output);
    }

    [Fact]
    public void HoverGrowsTheCountryUnderThePointerAndShrinksItWhenLeft()
    {
        // Germany's centre is pixel (405, 260), and Poland's, at world (1.9, 0.4), is pixel (495,
        // 270).
        string output = Play("mouse 405 260", "wait 9", "show", "mouse 495 270", "wait 10", "show");
        Assert.Contains("hover: Deutschland\n", output);
        // Both hovered scales are the base scale times 1.0725: Germany's 1.2 becomes 1.287 and
        // Poland's 0.8 becomes 0.858.
        Assert.Contains("Germany: colour (0.5, 0.5, 0.5, 1) scale (1.287, 1.287) order 30", output);
        Assert.Contains("hover: Polska\n", output);
        Assert.Contains("Germany: colour (1, 1, 1, 1) scale (1.2, 1.2) order 1", output);
        Assert.Contains("Poland: colour (0.5, 0.5, 0.5, 1) scale (1.287, 0.858) order 30", output);
    }

    [Fact]
    public void OverlapsGoToTheHighestSortingOrder()
    {
        // Pixel (509, 176) is longitude 20.9, latitude 42.6, inside Kosovo's and Serbia's boxes.
        // Pixel (630, 255) is longitude 33, latitude 50.5, inside Russia's and Ukraine's.
        Assert.EndsWith("hover: Kosova\n", Play("mouse 509 176"));
        Assert.EndsWith("hover: Rossiya\n", Play("mouse 630 255"));
    }

    [Fact]
    public void StonePanelShrinksCountriesAndLetsNoneGrow()
    {
        Host host = new Host();
        // Iceland spans x 85 to 135 and the panel ends at 120, so x 130 is over Iceland alone and
        // x 100 is over the panel.
        Assert.Contains("Iceland: colour (0.5, 0.5, 0.5, 1) scale (1.072, 0.536)", Play(host, "mouse 130 400", "wait 10", "show"));
        Assert.Contains("Iceland: colour (1, 1, 1, 1) scale (1, 0.5)", Play(host, "mouse 100 400", "wait 10", "show"));
        Assert.Contains("Iceland: colour (0.5, 0.5, 0.5, 1) scale (1.072, 0.536)", Play(host, "mouse 130 400", "wait 10", "show"));
    }

    [Fact]
    public void CameraZoomsTowardThePointerAndPansInsideTheMap()
    {
        string output = Play("mouse 600 250", "scroll 0.1", "wait 9", "show", "drag 400 250", "show", "drag 800 500", "show",
            "scroll 10", "wait 9", "show");
        Assert.Contains("camera at (0.903, 0) size 4\n", output);
        Assert.Contains("camera at (1.6, 0) size 4\n", output);
        // At size 4 the view is 12.8 by 8 units inside the 16 by 10 map, so the centre can move at
        // most 8 − 6.4 = 1.6 sideways and 5 − 4 = 1 up or down.
        Assert.Contains("camera at (-1.6, -1) size 4\n", output);
        Assert.Contains("camera at (-1.6, -1) size 1\n", output);
    }

    [Fact]
    public void HoverZoomZoomsOntoItsObjectByZoomFactor()
    {
        Host host = new Host();
        // The component is added before any frame, so it gets Awake and Start in the first frame.
        GameObject.Find("Germany").AddComponent<HoverZoom>().zoomFactor = 4f;
        // This expects the camera on Germany's centre at size 5 / 4 = 1.25.
        Assert.Contains("camera at (0.1, 0.2) size 1.25\n", Play(host, "mouse 405 260", "show"));
        // Under that camera, pixel (790, 490) is longitude 20.25, latitude 57, which is off
        // Germany's box.
        Assert.Contains("camera at (0, 0) size 5\n", Play(host, "mouse 790 490", "show"));
    }
}
