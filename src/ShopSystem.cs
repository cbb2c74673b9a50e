/*
 * Fills the shop's panels with configured objects once the grid exists. Start waits until
 * GameGridControler on the same object has made at least GridSize.y children. It then collects
 * every PanelUIExtension among all descendants and instantiates prefab i under panel i with its Z
 * rotation.
 */
using System.Collections;
using System.Collections.Generic;
using Scrpts.UI.Drag___Drop_System;
using UnityEngine;

namespace Scrpts
{
    public class ShopSystem : MonoBehaviour
    {
        [SerializeField] SpawnObject[] ObjectsToSpawn;
        GameGridControler gridControler;

        void Awake()
        {
            gridControler = GetComponent<GameGridControler>();
        }

        IEnumerator Start()
        {
            // Rows are made in GameGridControler's Update, so Start cannot assume they exist yet.
            // A GridSize.y of 0 passes at once.
            yield return new WaitUntil(() => transform.childCount >= gridControler.GridSize.y);
            List<Transform> allChilds = GetChildObjects(transform);
            PanelUIExtension[] panels = GetAllPanels(allChilds);
            
            for (int i = 0; i < ObjectsToSpawn.Length; i++)
            {
                // If there are fewer panels than objects, nothing is spawned at all.
                if (panels.Length >= ObjectsToSpawn.Length)
                {
                    // Caps spawning at the cell count; for example, a 3×2 grid spawns at most 6
                    // objects.
                    if (i < gridControler.GridSize.x * gridControler.GridSize.y)
                    {
                        ObjectUIExtension spawnedObject = Instantiate(ObjectsToSpawn[i].Prefab, panels[i].transform).GetComponent<ObjectUIExtension>();
                        spawnedObject.transform.rotation = Quaternion.Euler(0, 0, ObjectsToSpawn[i].RotationZ);
                    }
                }
            }
        }

        PanelUIExtension[] GetAllPanels(List<Transform> childs)
        {
            List<PanelUIExtension> panels = new List<PanelUIExtension>();
            foreach (var child in childs)
            {
                if (child.TryGetComponent<PanelUIExtension>(out var panel))
                    panels.Add(panel);
            }

            return panels.ToArray();
        }

        /// <summary>
        /// Depth-first pre-order, with each child listed before its own descendants, so panel order
        /// follows the hierarchy row by row.
        /// </summary>
        List<Transform> GetChildObjects(Transform root)
        {
            List<Transform> childs = new List<Transform>();
            for (int i = 0; i < root.childCount; i++)
            {
                childs.Add(root.GetChild(i));
                childs.AddRange(GetChildObjects(root.GetChild(i)));
            }

            return childs;
        }
    }

    /// <summary>
    /// One shop entry: the prefab to place and its rotation about Z in degrees.
    /// </summary>
    [System.Serializable]
    public class SpawnObject
    {
        public GameObject Prefab;
        public float RotationZ;
    }
}
