/*
 * Traces a 2D laser from StartPosition at DegresDirection for laserDistance and bounces it off
 * MirrorSystem colliders. savedPoints and the LineRenderer hold the same points in step. Each
 * bounce is computed in a coroutine at the end of a later frame. Redraws happen on Start, on the
 * emitter's own moves and on any mirror's move, but a beam is drawn only while the parent object
 * sits on a GameGrid panel.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Scrpts.UI.Drag___Drop_System;

namespace Scrpts.UI
{
    public class LaserSystem : MonoBehaviour
    {
        /// <summary>
        /// Public delegates bound to private handlers in Awake, so renderers and menus can trigger
        /// a move or redraw.
        /// </summary>
        public System.Action<Vector2> UpdatePosition;
        public System.Action UpdateLaser;
        
        [SerializeField] Vector3 StartPosition;
        [SerializeField] float DegresDirection;
        [SerializeField] List<Vector2> savedPoints;
        LineRenderer lineRenderer;
        [SerializeField] float laserDistance;
        [SerializeField] List<MirrorSystem> mirrors = new List<MirrorSystem>();
        [SerializeField] bool IsOnGrid;

        void Awake()
        {
            InitializeProperties();
            
            UpdateLaser += UpdateLaserProcess;
            UpdatePosition += OnUpdatePosition;

            // OnChangePosition is static, so any mirror's move redraws every laser.
            MirrorSystem.OnChangePosition += OnUpdateMirrorPosition;
        }

        void OnDestroy()
        {
            UpdateLaser -= UpdateLaserProcess;
            UpdatePosition -= OnUpdatePosition;

            MirrorSystem.OnChangePosition -= OnUpdateMirrorPosition;
        }

        void Start()
        {
            IsOnGrid = false;
            // IsOnGrid is false here, so the first redraw only clears the line.
            UpdateLaser();
        }

        void Update()
        {
            // Recomputed every frame but used only when a redraw happens; a missing parent throws
            // here.
            IsOnGrid = transform.parent.TryGetComponent<ObjectUIExtension>(out var objectUI) && objectUI.ActuallyRowType == PanelUIExtension.Type.GameGrid;
        }

        void OnUpdatePosition(Vector2 position)
        {
            transform.position = position;
            StartPosition = position;
            // The beam's direction follows the parent's Z rotation.
            transform.rotation = transform.parent.rotation;
            DegresDirection = transform.rotation.eulerAngles.z;

            UpdateLaser();
        }

        void InitializeProperties()
        {
            lineRenderer = GetComponent<LineRenderer>();
            transform.rotation = transform.parent.rotation;
            DegresDirection = transform.rotation.eulerAngles.z;
            StartPosition = transform.position;
        }

        void UpdateLaserProcess()
        {
            // Reflections still pending from an earlier redraw would extend the new path, or
            // read an emptied one.
            StopAllCoroutines();
            if (!IsOnGrid)
            {
                RemoveAllPoints();
                RemoveAllMirrors();
                return;
            }
            
            RemoveAllPoints();
            RemoveAllMirrors();
            // Point 0 is the emitter, so every segment's length is measured from here.
            AddLaserPoint(StartPosition);
            OnUpdateLaser(StartPosition, DegresDirection, laserDistance);
        }

        void OnUpdateLaser(Vector3 _startPos, float _degresDirection, float _laserDistance)
        {
            // Example: at 90 degrees the direction is (0,1), and with laserDistance 10 the
            // unobstructed end is StartPosition + (0,10).
            float xDirection = Mathf.Cos(Mathf.Deg2Rad * _degresDirection);
            float yDirection = Mathf.Sin(Mathf.Deg2Rad * _degresDirection);
            Vector2 dir = new Vector2(xDirection, yDirection);
            dir *= _laserDistance;

            Vector2 pointPosition = new Vector2(dir.x + _startPos.x, dir.y + _startPos.y);
            // At most two hits are recorded per ray.
            RaycastHit2D[] raycastHit2Ds = new RaycastHit2D[2];
            int hitCount = Physics2D.RaycastNonAlloc(_startPos, dir, raycastHit2Ds, _laserDistance);

            MirrorSystem mirror = null;
            bool isHit = false;
            RaycastHit2D raycastPoint = new RaycastHit2D();
            for (int i = 0; i < hitCount; i++)
            {
                if (raycastHit2Ds[i].collider.TryGetComponent<MirrorSystem>(out mirror))
                {
                    // The new ray starts on the mirror it just hit, so that mirror is skipped once
                    // to avoid bouncing off it again. The condition reads as (Count > 0 && last !=
                    // mirror) || Count <= 0.
                    if (mirrors.Count > 0 && mirrors[mirrors.Count - 1] != mirror || mirrors.Count <= 0)
                    {
                        raycastPoint = raycastHit2Ds[i];
                        mirror = raycastPoint.collider.GetComponent<MirrorSystem>();
                        isHit = true;
                        break;
                    }
                }
            }

            if (isHit)
                pointPosition = raycastPoint.point;

            AddLaserPoint(pointPosition);
            if (isHit)
            {
                OnHitMirror(mirror);
                // Example: with 10 units left and a hit 4 units away, the reflection gets 6 units.
                // The chain ends when a ray hits no new mirror.
                StartCoroutine(UpdateLaserReflection(raycastPoint.transform, _laserDistance - Vector2.Distance(savedPoints[savedPoints.Count - 2], savedPoints[savedPoints.Count - 1])));
            }
        }

        IEnumerator UpdateLaserReflection(Transform mirrorTransform, float remainingLaserDistance)
        {
            // Each bounce waits for a frame end, so a path over three mirrors finishes over three
            // frames.
            yield return new WaitForEndOfFrame();
            var lastPoint = savedPoints[savedPoints.Count - 1];
            var lastSecondPoint = savedPoints[savedPoints.Count - 2];
            // Atan gives -90..90 degrees, so leftward travel needs the extra 180 added below.
            float angle = Mathf.Atan(CalculateAofLinearFunction(lastPoint, lastSecondPoint)) * Mathf.Rad2Deg;
            // Both halves require the last point to be left of the one before, so this amounts to
            // lastPoint.x < lastSecondPoint.x.
            bool isHeadingLeft = (lastPoint.x < lastSecondPoint.x && lastPoint.y <= lastSecondPoint.y) || (lastPoint.x < lastSecondPoint.x && lastPoint.y > lastSecondPoint.y);
            // Works out to 2m − a − 180, plus 180 when heading left. For mirror z 45 and a
            // rightward segment with a = 0, that gives −90.
            float newDegres = mirrorTransform.rotation.eulerAngles.z - (angle - mirrorTransform.rotation.eulerAngles.z) - 180 + (isHeadingLeft ? 180 : 0);

            OnUpdateLaser(lastPoint, newDegres, remainingLaserDistance);
        }

        float CalculateAofLinearFunction(Vector2 pointA, Vector2 pointB)
        {
            // The slope is the same whichever point comes first; a vertical segment gives 0 before
            // the isHeadingLeft adjustment.
            if (pointB.x - pointA.x != 0)
            {
                return (pointB.y - pointA.y) / (pointB.x - pointA.x);
            }
            return 0;
        }

        void AddLaserPoint(Vector2 position)
        {
            // The new index equals savedPoints.Count, one below the new positionCount, while both
            // stay in step.
            lineRenderer.positionCount += 1;
            lineRenderer.SetPosition(savedPoints.Count, position);
            savedPoints.Add(position);
        }

        void RemovePoint(int index)
        {
            // Rebuilds from the LineRenderer's positions without the given index. An index of -1
            // removes nothing, but the points are still rebuilt.
            var savedPointsRemaining = new List<Vector2>();
            
            for(int i = 0; i < savedPoints.Count; i++)
            {
                if(i != index)
                {
                    Vector2 point = lineRenderer.GetPosition(i);
                    savedPointsRemaining.Add(point);
                }
            }
            RemoveAllPoints();
            for(int i = 0; i < savedPointsRemaining.Count; i++)
            {
                AddLaserPoint(savedPointsRemaining[i]);
            }
        }

        void RemovePoint(Vector2 point)
        {
            // FindIndex returns -1 when no point matches, which RemovePoint(int) treats as no
            // removal.
            int index = savedPoints.FindIndex(value => value == point);
            RemovePoint(index);
        }

        void RemoveAllPoints()
        {
            savedPoints.Clear();
            // Clears both stores together so AddLaserPoint's indexing starts again at 0.
            lineRenderer.positionCount = 0;
        }

        void RemoveAllMirrors()
        {
            mirrors.Clear();
        }

        void OnHitMirror(MirrorSystem mirror)
        {
            mirrors.Add(mirror);
        }

        void OnUpdateMirrorPosition()
        {
            UpdateLaser();
        }

        /// <summary>
        /// Lets the redraw be run from the component's context menu in the inspector.
        /// </summary>
        [ContextMenu("UpdateLaserEditor")]
        void UpdateLaserEditor()
        {
            UpdateLaser();
        }
    }
}
