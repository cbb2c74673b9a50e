/*
 * Animates a menu laser that grows from laserTransform through the vertices one segment at a time,
 * in FixedUpdate. verticesCount is how many segments are drawn, and time is the current segment's
 * drawn length. When a drawn line point reaches the star, growth stops and the star spins. After
 * four counted passes through 30 degrees, the star, segment count and length reset and the laser
 * starts over.
 */
using UnityEngine;

namespace Scrpts
{
    public class MenuAnimation : MonoBehaviour
    {
        [SerializeField] Transform star;
        [SerializeField] Transform[] vertices;
        [SerializeField] Transform laserTransform;
        LineRenderer laserRenderer;
        int verticesCount;
        float time;
        [SerializeField] float speed = 5f;
        Vector3 lastPos;
        int countOfStarRotation;

        void Awake()
        {
            laserRenderer = laserTransform.GetComponent<LineRenderer>();
            verticesCount = 1;
        }

        void FixedUpdate()
        {
            // At speed 5 with a fixedDeltaTime of 0.02, the growing segment lengthens by 0.1 units
            // per step.
            time += Time.fixedDeltaTime * speed;
            // One line point for the origin plus one per segment being drawn.
            laserRenderer.positionCount = 1 + verticesCount;
            DrawLaser();
        }

        void DrawLaser()
        {
            laserRenderer.SetPosition(0, laserTransform.position);

            // i starts at -1 so the first segment runs from the origin. Vertex index is i+1, and
            // its line position is index+1.
            for (int i = -1; i < verticesCount - 1; i++)
            {
                int index = i + 1;

                // Reads the line point stored on an earlier step, so the star check sees where the
                // tip was, not where it is about to be drawn.
                if (Vector3.Distance(laserRenderer.GetPosition(index + 1), star.transform.position) < 0.15f)
                {
                    // Spins the star 125 degrees per second, that is fixedDeltaTime × 125 per
                    // step.
                    star.transform.eulerAngles = new Vector3(star.transform.eulerAngles.x, star.transform.eulerAngles.y, star.transform.eulerAngles.z + Time.fixedDeltaTime * 25 * 5);
                    // A turn is counted only when z lands within fixedDeltaTime degrees of 30.
                    if (System.Math.Abs(star.transform.eulerAngles.z - 30) < Time.fixedDeltaTime)
                        countOfStarRotation++;

                    if (countOfStarRotation == 4)
                    {
                        star.transform.eulerAngles = new Vector3(0, 0, 30);
                        verticesCount = 1;
                        time = 0f;
                        countOfStarRotation = 0;
                    }

                    return;
                }

                // Only the last segment grows. Earlier ones are drawn whole, on the line below the
                // branch.
                if (index == verticesCount - 1)
                {
                    Vector3 start = i >= 0 ? vertices[i].position : laserTransform.position;
                    Vector3 end = vertices[index].position;
                    Vector3 direction = (end - start).normalized;

                    // Example: a segment of length 2 at speed 5 reaches its end after about 0.4
                    // seconds.
                    lastPos = start + direction * time;
                    laserRenderer.SetPosition(index + 1, lastPos);

                    if (Vector3.Distance(lastPos, end) < 0.15f)
                    {
                        // At the last vertex the count stops rising, but time still resets, so
                        // that final segment keeps regrowing until the star check above takes
                        // over.
                        if (verticesCount < vertices.Length)
                            verticesCount++;
                        time = 0;
                    }

                    return;
                }

                laserRenderer.SetPosition(index + 1, vertices[index].position);
            }
        }
    }
}
