// The part of Unity's editor, scene loader, layout groups and event system that the game needs:
// it builds the scenes' objects in code (fields first, then Awake), lays the grids out and sends
// the pointer events of a drag. Program and the tests use it.
using System;
using System.Linq;
using Scrpts;
using Scrpts.UI;
using Scrpts.UI.Drag___Drop_System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Kind = Scrpts.ImageExtension.ImageExtensionType;

public static class Scenes
{
    /// <summary>Adds a component to an off-scene object and sets its serialized fields.</summary>
    public static T Add<T>(GameObject gameObject, params (string field, object value)[] fields) where T : Component
    {
        var component = gameObject.AddComponent<T>();
        foreach (var (field, value) in fields) Engine.SetField(component, field, value);
        return component;
    }

    public static GameObject Child(GameObject parent, string name, float x, float y)
    {
        var child = new GameObject(name);
        child.transform.SetParent(parent.transform);
        child.transform.position = parent.transform.position + new Vector3(x, y, 0);
        return child;
    }

    public static GameObject Spawn(GameObject prefab) => UnityEngine.Object.Instantiate(prefab, null);

    public static GameObject ImagePrefab(string name, ImageType type, Kind kind)
    {
        var gameObject = new GameObject(name);
        if (kind == Kind.Image) Add<Image>(gameObject); else Add<SpriteRenderer>(gameObject);
        Add<ImageExtension>(gameObject, ("type", type), ("extensionType", kind));
        return gameObject;
    }

    /// <summary>The image loader, which keeps itself across scene loads.</summary>
    public static GameObject Loader()
    {
        var loader = new GameObject("Loader");
        Add<LoadDataFromFile>(loader);
        return Spawn(loader);
    }

    /// <summary>The menu: the loader, its background, and a laser drawn through a pentagram's vertices to its centre.</summary>
    public static (GameObject background, MenuAnimation animation) BuildMenu()
    {
        Loader();
        var menu = new GameObject("Menu");
        var star = Child(menu, "Star", 2, 1);
        var laser = Child(menu, "Laser", -4, -3);
        Add<LineRenderer>(laser);
        var vertices = Enumerable.Range(0, 5)
            .Select(k => Child(star, "Vertex", 2 * MathF.Cos((90 + 144 * k) * Mathf.Deg2Rad), 2 * MathF.Sin((90 + 144 * k) * Mathf.Deg2Rad)).transform)
            .Append(star.transform).ToArray();
        Add<MenuAnimation>(menu, ("star", star.transform), ("vertices", vertices), ("laserTransform", laser.transform));
        return (Spawn(ImagePrefab("Menu background", ImageType.MenuBackground, Kind.Image)), Spawn(menu).GetComponent<MenuAnimation>());
    }

    /// <summary>A grid controller whose rows hold panels of that type, each showing the fields image.</summary>
    public static GameObject GridPrefab(string name, float x, float y, Vector2Int size, PanelUIExtension.Type type)
    {
        var cell = ImagePrefab("Cell", ImageType.Fields, Kind.Image);
        Add<GridCell>(cell);
        Add<PanelUIExtension>(cell, ("_panelType", type));
        var row = new GameObject("Row");
        Add<GridRow>(row);
        var grid = new GameObject(name);
        grid.transform.position = new Vector3(x, y, 0);
        Add<GameGridControler>(grid, ("GridSize", size), ("RowPrefab", row), ("CellPrefab", cell));
        return grid;
    }

    /// <summary>A draggable laser; its child casts the beam.</summary>
    public static GameObject LaserPrefab(float laserDistance)
    {
        var laser = new GameObject("Laser");
        Add<Image>(laser);
        Add<ObjectUIExtension>(laser);
        var beam = Child(laser, "Beam", 0, 0);
        Add<LineRenderer>(beam);
        Add<LaserRenderer>(laser, ("system", Add<LaserSystem>(beam, ("laserDistance", laserDistance))));
        return laser;
    }

    /// <summary>A draggable mirror; its child's box is thin along x, so at angle 0 it stands upright.</summary>
    public static GameObject MirrorPrefab()
    {
        var mirror = new GameObject("Mirror");
        Add<Image>(mirror);
        Add<ObjectUIExtension>(mirror);
        var surface = Child(mirror, "Surface", 0, 0);
        Add<BoxCollider2D>(surface, ("size", new Vector2(0.1f, 1)));
        Add<MirrorRenderer>(mirror, ("system", Add<MirrorSystem>(surface)));
        return mirror;
    }

    /// <summary>The game: its backgrounds, a 2x1 shop selling a laser at 45° and a mirror, and a 4x4 grid above it.</summary>
    public static (GameObject background, GameObject gridBackground, GameGridControler shop, GameGridControler grid) BuildGame()
    {
        var shop = GridPrefab("Shop", 0, -3, new Vector2Int(2, 1), PanelUIExtension.Type.Shop);
        Add<ShopSystem>(shop, ("ObjectsToSpawn", new[]
        {
            new SpawnObject { Prefab = LaserPrefab(6), RotationZ = 45 },
            new SpawnObject { Prefab = MirrorPrefab(), RotationZ = 0 },
        }));
        return (Spawn(ImagePrefab("Game background", ImageType.GameBackground, Kind.SpriteRenderer)),
            Spawn(ImagePrefab("Grid background", ImageType.GameGridBackground, Kind.Image)),
            Spawn(shop).GetComponent<GameGridControler>(),
            Spawn(GridPrefab("Grid", 0, 0, new Vector2Int(4, 4), PanelUIExtension.Type.GameGrid)).GetComponent<GameGridControler>());
    }

    /// <summary>What a layout group does: rows one unit apart upward, cells one unit apart to the right.</summary>
    public static void Layout(GameGridControler grid)
    {
        for (int y = 0; y < grid.transform.childCount; y++)
        {
            var row = grid.transform.GetChild(y);
            row.position = grid.transform.position + new Vector3(0, y, 0);
            for (int x = 0; x < row.childCount; x++)
                row.GetChild(x).position = row.position + new Vector3(x, 0, 0);
        }
    }

    public static PanelUIExtension Cell(GameGridControler grid, int x, int y) =>
        grid.transform.GetChild(y).GetChild(x).GetComponent<PanelUIExtension>();

    /// <summary>The events Unity's event system sends for a drag from where the object is onto a panel.</summary>
    public static void Drag(GameObject item, PanelUIExtension target)
    {
        var pointer = new PointerEventData { position = item.transform.position, pointerDrag = item };
        var draggable = item.GetComponent<ObjectUIExtensionBase>();
        draggable.OnPointerDown(pointer);
        pointer.position = target.transform.position;
        draggable.OnDrag(pointer);
        target.OnPointerEnter(pointer);
        draggable.OnPointerUp(pointer);
        target.OnDrop(pointer);
        target.OnPointerExit(pointer);
    }
}
