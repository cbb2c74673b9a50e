/*
 * Loads one PNG per image type from a data folder beside the application's data directory and
 * turns it into a sprite. LoadImage builds the folder path, picks a PNG in it, reads the bytes,
 * decodes them into a texture and wraps the texture in a centred sprite. It then stores the sprite
 * in the matching field after releasing the one it replaces. Any IO or lookup failure propagates
 * to the caller, and the old sprite stays in place.
 */
using System.IO;
using UnityEngine;

namespace Scrpts
{
    [System.Serializable]
    public class ImagesData
    {
        public Sprite MenuBackgroundSprite;
        public Sprite GameBackgroundSprite;
        public Sprite GameFieldSprite;
        public Sprite GameGridBackgroundSprite;

        /// <summary>
        /// Throws if the folder is missing or holds no PNG. Release runs only after the new sprite
        /// is built, so a failed load never destroys the current one.
        /// </summary>
        public void LoadImage(ImageType type)
        {
            
            // For example, with dataPath ending in Game/Assets and type GameBackground, the path
            // becomes Game/data/backgrounds/game.
            string path = Path.Combine(GetPath(), GetFileFolder(type));
            // GetFileName takes the first *.png entry the directory listing returns, so each
            // folder is expected to hold one image.
            string fileName = GetFileName(type, path);

            path = Path.Combine(path, fileName);

            // Reading the bytes first means a missing or unreadable file throws before any texture
            // is allocated.
            byte[] spriteTextureByteData = File.ReadAllBytes(path);

            int[] textureSize = GetTextureSize(type);
            // Made only once the file is read, so a missing file leaves no texture behind. The
            // starting size does not matter much, because Texture2D.LoadImage resizes the texture
            // to fit the PNG.
            Texture2D spriteTexture = new Texture2D(textureSize[0], textureSize[1]);

            spriteTexture.LoadImage(spriteTextureByteData);

            // The sprite rect covers the whole PNG, whatever its size.
            Rect spriteRect = new Rect(Vector2.zero, new Vector2(spriteTexture.width, spriteTexture.height));

            float[] spritePivot = GetSpritePivot(type);
            // The pivot comes from GetSpritePivot as two fractions of the rect, giving (0.5, 0.5),
            // the centre, for every type.
            Sprite newSprite = Sprite.Create(spriteTexture, spriteRect, new Vector2(spritePivot[0], spritePivot[1]));
            // Drops the four characters of ".png", so "stone.png" names the sprite "stone".
            newSprite.name = fileName.Substring(0, fileName.Length - 4);

            // Each case releases the sprite it overwrites, so only the newest texture per type
            // stays alive.
            switch(type)
            {
                case ImageType.Fields:
                    Release(GameFieldSprite);
                    GameFieldSprite = newSprite;
                    break;

                case ImageType.MenuBackground:
                    Release(MenuBackgroundSprite);
                    MenuBackgroundSprite = newSprite;
                    break;
                
                case ImageType.GameBackground:
                    Release(GameBackgroundSprite);
                    GameBackgroundSprite = newSprite;
                    break;

                case ImageType.GameGridBackground:
                    Release(GameGridBackgroundSprite);
                    GameGridBackgroundSprite = newSprite;
                    break;
            }
        }

        string GetPath()
        {
            // Takes the parent of Application.dataPath and appends "data", placing the images next
            // to the data folder, not inside it.
            return Path.Combine(new DirectoryInfo(Application.dataPath).Parent.FullName, "data");
        }

        string GetFileName(ImageType type, string path)
        {
            // Indexing [0] throws IndexOutOfRangeException when no PNG matches; LoadDataFromFile
            // catches and logs it.
            return new DirectoryInfo(path).GetFiles(searchPattern: "*.png")[0].Name;
        }

        /// <summary>
        /// Every type gets 128×128. This is only the starting size, which LoadImage replaces with
        /// the PNG's own.
        /// </summary>
        int[] GetTextureSize(ImageType type)
        {
            switch(type)
            {
                case ImageType.Fields:
                    return new int[2] { 128, 128 };
                    
                case ImageType.MenuBackground:
                    return new int[2] { 128, 128 };

                case ImageType.GameBackground:
                    return new int[2] { 128, 128 };

                case ImageType.GameGridBackground:
                    return new int[2] { 128, 128 };

                default:
                    return new int[2] { 128, 128 };
            }
        }

        /// <summary>
        /// Destroys a sprite that a newer load replaces, and its texture, which the sprite does not
        /// own; without this each second's load would be kept for good.
        /// </summary>
        void Release(Sprite oldSprite)
        {
            // The null check skips the first load of each type, when no earlier sprite exists.
            if (oldSprite != null)
            {
                Object.Destroy(oldSprite.texture);
                Object.Destroy(oldSprite);
            }
        }

        float[] GetSpritePivot(ImageType type)
        {
            switch(type)
            {
                case ImageType.Fields:
                    return new float[2] { 0.5f, 0.5f };
                    
                case ImageType.MenuBackground:
                    return new float[2] { 0.5f, 0.5f };
                    
                case ImageType.GameBackground:
                    return new float[2] { 0.5f, 0.5f };

                case ImageType.GameGridBackground:
                    return new float[2] { 0.5f, 0.5f };

                default:
                    return new float[2] { 0.5f, 0.5f };
            }
        }
         
        /// <summary>
        /// Maps each type to its subfolder under data, and an unlisted type uses the fields folder.
        /// </summary>
        string GetFileFolder(ImageType type)
        {
            switch(type)
            {
                case ImageType.Fields:
                    return Path.Combine("fields");
                    
                case ImageType.MenuBackground:
                    return Path.Combine("backgrounds", "menu");
                    
                case ImageType.GameBackground:
                    return Path.Combine("backgrounds", "game");

                case ImageType.GameGridBackground:
                    return Path.Combine("backgrounds", "game_grid");

                default:
                    return Path.Combine("fields");
            }
        }
    }
}
