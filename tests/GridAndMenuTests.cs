/*
 * Checks that the grid controller builds one GridRow child per row with one cell per column, and
 * rebuilds when GridSize changes. It also checks the menu animation, where the laser gains one
 * point per frame step until it reaches the star, then the star spins until it resets and the
 * laser starts again.
 */
using System.Linq;
using Scrpts;
using Scrpts.UI.Drag___Drop_System;
using UnityEngine;
using Xunit;

public class GridAndMenuTests : SceneTest
{
    [Fact]
    public void GridBuildsRowsOfCellsAndRebuildsWhenItsSizeChanges()
    {
        // The grid is 3 wide and 2 tall, so after one frame it should have 2 row children of 3
        // cells each.
        var grid = Scenes.Spawn(Scenes.GridPrefab("Grid", 0, 0, new Vector2Int(3, 2), PanelUIExtension.Type.GameGrid)).GetComponent<GameGridControler>();
        Engine.RunFrame();
        Assert.Equal(2, grid.transform.childCount);
        // A cell counts only if it is a live object parented to its row; Unity's bool conversion
        // is false for destroyed cells.
        Assert.All(Enumerable.Range(0, 2).Select(y => grid.transform.GetChild(y).GetComponent<GridRow>()),
            row => Assert.Equal(3, row.Cells.Count(cell => cell && cell.transform.parent == row.transform)));

        // Going to 2 by 4 should leave exactly 4 rows; the last row, index 3, must have 2 cells.
        grid.GridSize = new Vector2Int(2, 4);
        Engine.RunFrame();
        Assert.Equal(4, grid.transform.childCount);
        Assert.Equal(2, grid.transform.GetChild(3).GetComponent<GridRow>().Cells.Length);
    }

    [Fact]
    public void MenuLaserReachesTheVerticesInTurnThenTheStarSpinsAndAllStartsAgain()
    {
        var (_, animation) = Scenes.BuildMenu();
        var star = animation.transform.GetChild(0);
        var laser = animation.transform.GetChild(1).GetComponent<LineRenderer>();
        var counts = new System.Collections.Generic.List<int>();
        // Records each new point count until the laser's last point is within 0.15 of the star's
        // centre.
        do
        {
            Engine.RunFrame();
            // LastOrDefault gives 0 on the empty list, so the first count is always recorded.
            if (counts.LastOrDefault() != laser.positionCount) counts.Add(laser.positionCount);
        } while (Vector3.Distance(laser.GetPosition(laser.positionCount - 1), star.position) >= 0.15f);

        // Point 0 is the laser's own position, points 1 to 5 are the star's five children, and the
        // seventh point ends at the star.
        Assert.Equal(new[] { 2, 3, 4, 5, 6, 7 }, counts);
        Assert.Equal(animation.transform.GetChild(1).position, laser.GetPosition(0));
        for (int i = 0; i < 5; i++) Assert.Equal(star.GetChild(i).position, laser.GetPosition(i + 1));
        Assert.Equal(0, star.eulerAngles.z);

        int frames = 0;
        // Counts the frames spent in the full seven-point state, which is while the star spins.
        for (; laser.positionCount == 7; frames++)
        {
            float angle = star.eulerAngles.z;
            Engine.RunFrame();
            Assert.True(angle != star.eulerAngles.z || angle == 30, "the star spins until it resets at 30°");
        }
        // Between 432 and 576 frames.
        Assert.InRange(frames, 3 * 144, 4 * 144);
        Assert.Equal(30, star.eulerAngles.z, 3);
        Assert.Equal(2, laser.positionCount);
    }
}
