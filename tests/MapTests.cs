/*
 * Checks that the six map cells follow the profile's total distance, read from each cell
 * animator's last trigger.
 */
using UnityEngine;
using Xunit;

public class MapTests
{
    static string Cells()
    {
        var s = "";
        for (int i = 0; i < 6; i++)
        {
            s += Scene.Find("MapCell" + i).GetComponent<Animator>().lastTrigger + " ";
        }
        return s.Trim();
    }

    [Fact]
    public void CellsFollowTotalDistanceAndOkGoesBack()
    {
        TestScene.Fresh();
        PlayerProfile.instance.AddScore(999);
        Scene.Click("MapButton");
        // At 999 the first cell is active and the rest are off.
        Assert.Equal("active off off off off off", Cells());
        Scene.Click("MapOkButton");
        Assert.Equal("MainScreen", ScreenController.instance.currentScreenPrefab.name);

        PlayerProfile.instance.AddScore(1);
        Scene.Click("MapButton");
        // At 1000 the first turns on and the second becomes active.
        Assert.Equal("on active off off off off", Cells());
        Scene.Click("MapOkButton");

        PlayerProfile.instance.AddScore(24000);
        Scene.Click("MapButton");
        // At 25000 the first five are on and the last is active.
        Assert.Equal("on on on on on active", Cells());
    }
}
