/*
 * Binds one Image or SpriteRenderer to one of LoadDataFromFile's static sprite events, chosen by
 * the inspector's type. Awake fetches only the component named by extensionType and subscribes
 * UpdateSprite. OnDestroy runs the mirror switch to unsubscribe. Each time the loader publishes a
 * sprite, the component shows it.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Scrpts
{
    public class ImageExtension : MonoBehaviour
    {
        [SerializeField] ImageType type;
        [SerializeField] ImageExtensionType extensionType;

        Image image;
        SpriteRenderer spriteRenderer;

        public enum ImageExtensionType{
            Image, SpriteRenderer
        }

        void Awake()
        {
            // Only the chosen component is fetched. If the GameObject lacks it, the field stays
            // null and UpdateSprite will fail when the event fires.
            if (extensionType == ImageExtensionType.Image)
                image = GetComponent<Image>();
            else
                spriteRenderer = GetComponent<SpriteRenderer>();
            RegisterHandlers(type);
        }

        /// <summary>
        /// The events are static and outlive this component, so unsubscribing keeps them from
        /// calling into a destroyed object.
        /// </summary>
        void OnDestroy()
        {
            UnregisterHandlers(type);
        }

        /// <summary>
        /// Any type outside the four listed falls back to the fields event. UnregisterHandlers has
        /// the same fallback, so the subscription and unsubscription stay paired.
        /// </summary>
        void RegisterHandlers(ImageType type)
        {
            switch(type)
            {
                case ImageType.Fields:
                    LoadDataFromFile.OnLoadGameFields += UpdateSprite;
                    break;
                case ImageType.MenuBackground:
                    LoadDataFromFile.OnLoadMenuBackground += UpdateSprite;
                    break;
                case ImageType.GameBackground:
                    LoadDataFromFile.OnLoadGameBackground += UpdateSprite;
                    break;
                case ImageType.GameGridBackground:
                    LoadDataFromFile.OnLoadGameGridBackground += UpdateSprite;
                    break;
                default:
                    LoadDataFromFile.OnLoadGameFields += UpdateSprite;
                    break;
            }
        }

        /// <summary>
        /// Must match RegisterHandlers case for case, or a destroyed component stays subscribed.
        /// </summary>
        void UnregisterHandlers(ImageType type)
        {
            switch(type)
            {
                case ImageType.Fields:
                    LoadDataFromFile.OnLoadGameFields -= UpdateSprite;
                    break;
                case ImageType.MenuBackground:
                    LoadDataFromFile.OnLoadMenuBackground -= UpdateSprite;
                    break;
                case ImageType.GameBackground:
                    LoadDataFromFile.OnLoadGameBackground -= UpdateSprite;
                    break;
                case ImageType.GameGridBackground:
                    LoadDataFromFile.OnLoadGameGridBackground -= UpdateSprite;
                    break;
                default:
                    LoadDataFromFile.OnLoadGameFields -= UpdateSprite;
                    break;
            }
        }

        /// <summary>
        /// Called about once a second per successful load, since the loader republishes on every
        /// pass.
        /// </summary>
        void UpdateSprite(Sprite newSprite)
        {
            if (extensionType == ImageExtensionType.Image)
                image.sprite = newSprite;
            else
                spriteRenderer.sprite = newSprite;
        }
    }
}
