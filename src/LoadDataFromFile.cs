/*
 * A scene-surviving singleton that reloads four images from disk about once a second and
 * broadcasts each through its own static event. A coroutine calls ImagesData.LoadImage for each
 * type in a fixed order, then invokes the matching event with the fresh sprite. Each step has its
 * own try, so one missing file only logs an error and the other images still refresh. The loop
 * restarts on every scene load, so listeners in a new scene get sprites at once.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Scrpts
{
    public class LoadDataFromFile : MonoBehaviour
    {
        public static LoadDataFromFile Instance;

        [SerializeField] ImagesData imagesData;

        public static event System.Action<Sprite> OnLoadGameFields;
        public static event System.Action<Sprite> OnLoadGameBackground;
        public static event System.Action<Sprite> OnLoadMenuBackground;
        public static event System.Action<Sprite> OnLoadGameGridBackground;

        void Awake()
        {
            // A later copy, for example one placed in another scene, destroys itself and returns
            // before subscribing or starting a loop.
            if (Instance != null)
            {
                Destroy(gameObject);
                return;
            }
            
            Instance = this;
            DontDestroyOnLoad(gameObject);

            // Replaces any serialized ImagesData with an empty one, so every sprite comes from
            // disk.
            imagesData = new ImagesData();
            StartUpdatingImages();
            SceneManager.sceneLoaded += StartUpdatingImages;
        }

        void OnDestroy()
        {
            // A destroyed duplicate finds that Instance is the original, so it leaves the
            // original's subscription and coroutine alone.
            if (Instance.gameObject == gameObject)
            {
                SceneManager.sceneLoaded -= StartUpdatingImages;
                StopAllCoroutines();
            }
        }

        void StartUpdatingImages(Scene scene, LoadSceneMode mode)
        {
            StartUpdatingImages();
        }

        void StartUpdatingImages()
        {
            // Stopping first keeps at most one loop running, however often this is called.
            StopAllCoroutines();
            StartCoroutine(UpdateImages());
        }

        IEnumerator UpdateImages()
        {
            while (true)
            {
                // Update fields
                try
                {
                    imagesData.LoadImage(ImageType.Fields);
                    // Runs only if LoadImage succeeded. On failure the event is skipped and
                    // listeners keep the previous sprite.
                    OnLoadGameFields?.Invoke(imagesData.GameFieldSprite);
                }
                catch(System.Exception e)
                {
                    Debug.Log($"<color=red>fields : {e}</color>");
                }

                // Update menu background
                try
                {
                    imagesData.LoadImage(ImageType.MenuBackground);
                    OnLoadMenuBackground?.Invoke(imagesData.MenuBackgroundSprite);
                }
                catch(System.Exception e)
                {
                    Debug.Log($"<color=red>menu background : {e}</color>");
                }

                // Update game background
                try
                {
                    imagesData.LoadImage(ImageType.GameBackground);
                    OnLoadGameBackground?.Invoke(imagesData.GameBackgroundSprite);
                }
                catch(System.Exception e)
                {
                    Debug.Log($"<color=red>game background : {e}</color>");
                }

                // Update game grid background
                try
                {
                    imagesData.LoadImage(ImageType.GameGridBackground);
                    OnLoadGameGridBackground?.Invoke(imagesData.GameGridBackgroundSprite);
                }
                catch(System.Exception e)
                {
                    Debug.Log($"<color=red>game grid background : {e}</color>");
                }

                // One pass per second of scaled time, so each pass rereads every file and replaces
                // every sprite, even an unchanged one.
                yield return new WaitForSeconds(1f);
            }
        }
    }
}
