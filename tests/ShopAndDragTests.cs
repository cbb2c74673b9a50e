/*
 * Checks that a shop instantiates its listed prefabs into its panels with each one's Z rotation,
 * and that a drop reparents an object into the target panel. The dropped object moves to the
 * panel's position, joins the panel's objects and takes the panel's type. It also checks that a
 * shop with fewer panels than objects spawns nothing, that hovering halves and restores the
 * panel's alpha, and that dropping something that is not an item leaves everything as it was.
 */
using Scrpts;
using Scrpts.UI.Drag___Drop_System;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;
using Type = Scrpts.UI.Drag___Drop_System.PanelUIExtension.Type;

public class ShopAndDragTests : SceneTest
{
    [Fact]
    public void ShopSpawnsItsObjectsIntoItsPanelsWithTheirRotation()
    {
        var (_, _, shop, _) = Scenes.BuildGame();
        // One frame lets the shop spawn; Item reads the first child of the shop's x-th panel.
        Engine.RunFrame();
        var laser = Item(shop, 0);
        var mirror = Item(shop, 1);
        Assert.Equal("Laser(Clone)", laser.gameObject.name);
        Assert.Equal(45, laser.transform.eulerAngles.z, 3);
        Assert.Equal("Mirror(Clone)", mirror.gameObject.name);
        Assert.Equal(0, mirror.transform.eulerAngles.z);
        // Objects spawned by the shop start with the Shop row type.
        Assert.Equal(Type.Shop, laser.ActuallyRowType);
    }

    [Fact]
    public void ADroppedObjectMovesIntoThePanelAndTakesItsType()
    {
        var (_, _, shop, grid) = Scenes.BuildGame();
        Play(shop, grid);
        var laser = Item(shop, 0);
        // Drops onto a grid cell first, then back onto the shop's second panel, checking each time
        // that parent, position, panel list and type follow.
        foreach (var (panel, type) in new[] { (Scenes.Cell(grid, 1, 2), Type.GameGrid), (Scenes.Cell(shop, 1, 0), Type.Shop) })
        {
            Scenes.Drag(laser.gameObject, panel);
            Assert.Equal(panel.transform, laser.transform.parent);
            Assert.Equal(panel.transform.position, laser.transform.position);
            Assert.Contains(laser, panel.objects);
            Assert.Equal(type, laser.ActuallyRowType);
        }
    }

    [Fact]
    public void TooFewPanelsSpawnNothingHoverTintsAndRestoresAndANonDraggableDropChangesNothing()
    {
        var prefab = Scenes.GridPrefab("Shop", 0, 0, new Vector2Int(1, 1), Type.Shop);
        // Two objects but only one panel, so the panel must stay empty.
        Scenes.Add<ShopSystem>(prefab, ("ObjectsToSpawn", new[] { new SpawnObject { Prefab = Scenes.MirrorPrefab() }, new SpawnObject { Prefab = Scenes.MirrorPrefab() } }));
        var shop = Scenes.Spawn(prefab).GetComponent<GameGridControler>();
        Engine.RunFrames(2);
        var panel = Scenes.Cell(shop, 0, 0);
        Assert.Equal(0, panel.transform.childCount);

        var image = panel.GetComponent<UnityEngine.UI.Image>();
        // The pointer drags the shop itself, which has no item component.
        var pointer = new PointerEventData { pointerDrag = shop.gameObject };
        panel.OnPointerEnter(pointer);
        Assert.Equal(new Color(1, 1, 1, 0.5f), image.color);
        panel.OnPointerExit(pointer);
        Assert.Equal(new Color(1, 1, 1, 1), image.color);

        panel.OnDrop(pointer);
        Assert.Empty(panel.objects);
        Assert.Equal(0, panel.transform.childCount);
        // The shop is not reparented by the drop.
        Assert.Null(shop.transform.parent);
    }
}
