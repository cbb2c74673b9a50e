// The start: loads and plays the menu scene, then the game scene, as the Unity engine would, and
// prints what the game did. The engine itself is the plain stand-in in stubs/UnityEngine.
using System;
using System.Linq;
using Scrpts.UI;
using Scrpts.UI.Drag___Drop_System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

static class Program
{
    static void Main()
    {
        Console.WriteLine("== Menu scene");
        // LoadScene at once destroys every root that is not kept across loads, so the menu's
        // objects are built only after it.
        SceneManager.LoadScene("Menu");
        var (menuBackground, animation) = Scenes.BuildMenu();
        // The star is the menu's first child and the laser its second, in the order BuildMenu
        // created them.
        var star = animation.transform.GetChild(0);
        var laser = animation.transform.GetChild(1).GetComponent<LineRenderer>();
        int points = 0;
        float angle = 0;
        bool spinning = false;
        // 800 frames at 0.02 s each make 16 seconds of game time.
        for (int frame = 0; frame < 800; frame++)
        {
            Engine.RunFrame();
            // This is read after the first frame, once Start and the pending sceneLoaded event
            // have run.
            if (frame == 0) Console.WriteLine($"menu background sprite: {menuBackground.GetComponent<Image>().sprite?.name}");
            // The laser's points are printed whenever their count changes.
            if (laser.positionCount != points)
                Console.WriteLine($"{Time.time:0.00}s laser: " + string.Join(" ", Enumerable.Range(0, laser.positionCount).Select(i => laser.GetPosition(i))));
            // The star spins when its z angle differs from the previous frame's; the message below
            // fires only on the frame the spinning begins.
            bool spins = star.eulerAngles.z != angle;
            if (spins && !spinning)
                Console.WriteLine($"{Time.time:0.00}s the laser is at the star's centre: the star spins");
            // A drop in the point count marks the animation starting over.
            if (laser.positionCount < points)
                Console.WriteLine($"{Time.time:0.00}s after four passes through 30°, at {star.eulerAngles.z}°, all starts again");
            (points, angle, spinning) = (laser.positionCount, star.eulerAngles.z, spins);
        }

        Console.WriteLine("== Game scene");
        SceneManager.LoadScene("Game");
        var (background, gridBackground, shop, grid) = Scenes.BuildGame();
        Engine.RunFrame();
        Console.WriteLine($"game background sprite: {background.GetComponent<SpriteRenderer>().sprite?.name}, grid background sprite: {gridBackground.GetComponent<Image>().sprite?.name}");
        // The shop's row sits at y = -3 and the grid's rows at y = 0 to 3, one unit apart, so grid
        // cell (x, y) lands at world (x, y).
        Scenes.Layout(shop);
        Scenes.Layout(grid);
        // Fifty frames move game time on by one second.
        Engine.RunFrames(50);
        Console.WriteLine($"grid: {grid.transform.childCount} rows of {grid.transform.GetChild(0).childCount} cells, fields sprite: {Scenes.Cell(grid, 0, 0).GetComponent<Image>().sprite?.name}");
        // Shop panels with no child are skipped, so items holds only what the shop spawned, in
        // panel order.
        var items = Enumerable.Range(0, shop.transform.GetChild(0).childCount).Select(x => Scenes.Cell(shop, x, 0))
            .Where(panel => panel.transform.childCount > 0).Select(panel => panel.transform.GetChild(0).gameObject).ToList();
        foreach (var item in items)
            Console.WriteLine($"shop spawned {item.name} on the panel at {item.transform.parent.position}, turned {item.transform.eulerAngles.z}°");

        // Each drag starts at the item's own position and ends on the target cell, so cell (2, 2)
        // is reached at world (2, 2).
        foreach (var (item, x, y) in new[] { (items[0], 0, 0), (items[1], 2, 2) })
        {
            Scenes.Drag(item, Scenes.Cell(grid, x, y));
            Engine.RunFrames(2);
            Console.WriteLine($"dragged {item.name} to cell ({x}, {y}): it stands at {item.transform.position} as a {item.GetComponent<ObjectUIExtension>().ActuallyRowType} object");
        }
        // The first item's first child holds the line whose points are printed below.
        var beam = items[0].transform.GetChild(0).GetComponent<LineRenderer>();
        Console.WriteLine("laser points: " + string.Join(" ", Enumerable.Range(0, beam.positionCount).Select(i => beam.GetPosition(i))));
    }
}
