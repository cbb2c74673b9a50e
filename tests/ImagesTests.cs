/*
 * Each test copies the PNG files under the shipped data folder into a fresh temporary data folder.
 * It makes that folder's parent the working directory and captures console output, and Dispose
 * restores both and deletes the copy. The tests check that the LoadDataFromFile loader keeps a
 * single instance and fills Image and SpriteRenderer sprites named after their files. They also
 * check that a replaced file shows up within a second, and that a missing or empty folder is
 * logged and only affects its own image type.
 */
using System;
using System.IO;
using Scrpts;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Kind = Scrpts.ImageExtension.ImageExtensionType;

public class ImagesTests : SceneTest, IDisposable
{
    /// <summary>
    /// Taken before the constructor changes them, so Dispose can put them back.
    /// </summary>
    readonly string before = Directory.GetCurrentDirectory();
    readonly TextWriter output = Console.Out;
    /// <summary>
    /// The temporary parent is what becomes the working directory and what Dispose deletes.
    /// </summary>
    readonly string data = Path.Combine(Directory.CreateTempSubdirectory().FullName, "data");
    readonly StringWriter log = new StringWriter();

    /// <summary>The game reads ./data: each test plays in a copy of the shipped one.</summary>
    public ImagesTests()
    {
        var shipped = Path.Combine(AppContext.BaseDirectory, "../../../../data");
        foreach (var file in Directory.GetFiles(shipped, "*.png", SearchOption.AllDirectories))
        {
            // The relative path keeps each file's subfolder layout in the copy.
            var copy = Path.Combine(data, Path.GetRelativePath(shipped, file));
            Directory.CreateDirectory(Path.GetDirectoryName(copy));
            File.Copy(file, copy);
        }
        // ./data now resolves to the copy, not the shipped folder.
        Directory.SetCurrentDirectory(Path.GetDirectoryName(data));
        // Log messages go into log so the tests can assert on them.
        Console.SetOut(log);
    }

    public void Dispose()
    {
        Console.SetOut(output);
        Directory.SetCurrentDirectory(before);
        Directory.Delete(Path.GetDirectoryName(data), true);
    }

    [Fact]
    public void SpritesReachImageAndSpriteRendererAndAReplacedFileShowsWithinASecond()
    {
        var menu = Scenes.Spawn(Scenes.ImagePrefab("Menu", ImageType.MenuBackground, Kind.Image)).GetComponent<Image>();
        var game = Scenes.Spawn(Scenes.ImagePrefab("Game", ImageType.GameBackground, Kind.SpriteRenderer)).GetComponent<SpriteRenderer>();
        // Two loaders in one scene; after a frame the second must be destroyed, which Unity's ==
        // null reports.
        Scenes.Loader();
        var second = Scenes.Loader();
        Engine.RunFrame();
        Assert.True(second == null, "a second loader destroys itself");
        Assert.True(LoadDataFromFile.Instance);
        // The sprite name is the file name without its extension, for example menu.png gives
        // "menu".
        Assert.Equal("menu", menu.sprite.name);
        Assert.Equal("game", game.sprite.name);

        var old = menu.sprite;
        var oldTexture = old.texture;
        // Swaps the only file in the menu folder for night.png, which is a copy of field.png.
        File.Delete(Path.Combine(data, "backgrounds/menu/menu.png"));
        File.Copy(Path.Combine(data, "fields/field.png"), Path.Combine(data, "backgrounds/menu/night.png"));
        Engine.RunFrames(51); // a second, and one frame more for float time's rounding
        Assert.Equal("night", menu.sprite.name);
        Assert.Equal(136, menu.sprite.rect.width); // the whole of a picture larger than the placeholder
        // Unity's == null is true for destroyed objects, so this checks that both were destroyed.
        Assert.True(old == null && oldTexture == null, "the replaced sprite and its texture are released");
    }

    [Fact]
    public void AMissingFolderOrAnEmptyOneIsLoggedAndSkipsOnlyThatImage()
    {
        // Removes the menu folder entirely and leaves the fields folder empty, which should
        // produce two different logged exceptions.
        Directory.Delete(Path.Combine(data, "backgrounds/menu"), true);
        File.Delete(Path.Combine(data, "fields/field.png"));
        var field = Scenes.Spawn(Scenes.ImagePrefab("Cell", ImageType.Fields, Kind.Image)).GetComponent<Image>();
        var grid = Scenes.Spawn(Scenes.ImagePrefab("Grid", ImageType.GameGridBackground, Kind.Image)).GetComponent<Image>();
        Scenes.Loader();
        Engine.RunFrame();
        Assert.Contains("fields : System.IndexOutOfRangeException", log.ToString());
        Assert.Contains("menu background : System.IO.DirectoryNotFoundException", log.ToString());
        // The game background folder is untouched, so nothing is logged for it.
        Assert.DoesNotContain("game background :", log.ToString());
        Assert.Null(field.sprite);
        // The grid background still loads despite the other two failures.
        Assert.Equal("game_grid", grid.sprite.name);
    }
}
