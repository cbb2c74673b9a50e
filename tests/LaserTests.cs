/*
 * Reads a laser's beam as the point array of the LineRenderer on its first child. The tests drop a
 * laser and a mirror from a shop onto a grid and check the beam's points, bend directions and
 * total length. Every Drop runs two frames, so the beam has been redrawn before it is read.
 */
using System.Linq;
using Scrpts;
using Scrpts.UI.Drag___Drop_System;
using UnityEngine;
using Xunit;

public class LaserTests : SceneTest
{
    /// <summary>
    /// Returns an empty array when the line has no positions, as for a laser still in the shop.
    /// </summary>
    static Vector3[] Points(GameObject laser)
    {
        var line = laser.transform.GetChild(0).GetComponent<LineRenderer>();
        return Enumerable.Range(0, line.positionCount).Select(line.GetPosition).ToArray();
    }

    /// <summary>
    /// Sums the distances between consecutive points, for example (0,0), (3,0), (3,3) gives 6.
    /// </summary>
    static float Length(Vector3[] points) => points.Zip(points.Skip(1), Vector3.Distance).Sum();

    /// <summary>
    /// Compares the unit direction with the cosine and sine of the angle to 3 decimals, for example
    /// 270° expects (0, -1).
    /// </summary>
    static void AssertDirection(float degrees, Vector3 from, Vector3 to)
    {
        var direction = (to - from).normalized;
        Assert.Equal(Mathf.Cos(degrees * Mathf.Deg2Rad), direction.x, 3);
        Assert.Equal(Mathf.Sin(degrees * Mathf.Deg2Rad), direction.y, 3);
    }

    static GameObject Drop(GameObject item, GameGridControler grid, int x, int y)
    {
        Scenes.Drag(item, Scenes.Cell(grid, x, y));
        Engine.RunFrames(2);
        return item;
    }

    [Fact]
    public void ALaserOnTheGridReflectsOffA45DegreeMirror()
    {
        // A 2 by 1 shop three units below the grid, holding a laser at 0° and a mirror turned 45°.
        var prefab = Scenes.GridPrefab("Shop", 0, -3, new Vector2Int(2, 1), PanelUIExtension.Type.Shop);
        Scenes.Add<ShopSystem>(prefab, ("ObjectsToSpawn", new[]
        {
            new SpawnObject { Prefab = Scenes.LaserPrefab(6), RotationZ = 0 },
            new SpawnObject { Prefab = Scenes.MirrorPrefab(), RotationZ = 45 },
        }));
        var (shop, grid) = Play(Scenes.Spawn(prefab).GetComponent<GameGridControler>(),
            Scenes.Spawn(Scenes.GridPrefab("Grid", 0, 0, new Vector2Int(4, 4), PanelUIExtension.Type.GameGrid)).GetComponent<GameGridControler>());
        // The laser at cell (0,1) fires along +x into the mirror at cell (2,1).
        var laser = Drop(Item(shop, 0).gameObject, grid, 0, 1);
        Drop(Item(shop, 1).gameObject, grid, 2, 1);

        var points = Points(laser);
        Assert.Equal(3, points.Length);
        Assert.Equal(new Vector3(0, 1, 0), points[0]);
        // The beam bends just before the mirror's centre, then heads down at 270°.
        Assert.InRange(points[1].x, 1.9f, 2f);
        AssertDirection(0, points[0], points[1]);
        AssertDirection(270, points[1], points[2]);
    }

    [Fact]
    public void OnlyOnTheGridMovesRedrawAndTheBeamKeepsItsLengthAndTurnsOffAnUprightMirror()
    {
        var (_, _, shop, grid) = Scenes.BuildGame();
        Play(shop, grid);
        var (laser, mirror) = (Item(shop, 0).gameObject, Item(shop, 1).gameObject);
        // A laser still in the shop draws no beam.
        Assert.Empty(Points(laser));

        // This laser spawns at 45°, so from cell (0,0) its beam runs diagonally with one segment
        // of length 6.
        Drop(laser, grid, 0, 0);
        Assert.Equal(2, Points(laser).Length);
        Assert.Equal(6, Length(Points(laser)), 3);

        // A mirror at (2,2) lies on that diagonal; the beam bends to 135° but the total length
        // stays 6.
        Drop(mirror, grid, 2, 2);
        var points = Points(laser);
        Assert.Equal(3, points.Length);
        Assert.Equal(6, Length(points), 3);
        AssertDirection(45, points[0], points[1]);
        AssertDirection(135, points[1], points[2]);

        // Drag runs no frame, so this move and the next one are both handled in the two frames
        // Drop runs.
        Scenes.Drag(laser, Scenes.Cell(grid, 1, 1)); // two redraws in one frame
        Drop(mirror, grid, 3, 3);
        // The laser at (1,1) and the mirror at (3,3) are still on one diagonal, so the beam still
        // bends.
        Assert.Equal(3, Points(laser).Length);

        // At (3,0) the mirror is off the beam, which returns to a single segment.
        Drop(mirror, grid, 3, 0);
        Assert.Equal(2, Points(laser).Length);
    }
}
