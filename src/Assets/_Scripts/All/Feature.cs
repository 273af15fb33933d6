/*
 * Static helpers: one tints every SpriteRenderer in a transform hierarchy, the other is a
 * coroutine that slides a transform to a point and then runs an optional callback.
 */
using System;
using System.Collections;
using UnityEngine;
using Random = System.Random;

namespace Assets._Scripts.All
{
    public static class Feature
    {
        public static void RecursiveColorSet(Transform objTransform, Color color)
        {
            var sprite = objTransform.GetComponent<SpriteRenderer>();
            // Nodes without a SpriteRenderer are skipped, but their children are still visited.
            if(sprite != null)
                sprite.color = color;
            for (int i = 0; i < objTransform.childCount; i++)
            {
                RecursiveColorSet(objTransform.GetChild(i), color);
            }
        }

        public static IEnumerator MoveTowardsTo(Transform transform, Vector3 position, float speed, Action action = null)
        {
            while (transform.position != position)
            {
                // MoveTowards never overshoots, so the position lands exactly on the target and
                // the equality test ends the loop.
                transform.position = Vector3.MoveTowards(transform.position, position, speed*Time.deltaTime);
                yield return null;
            }
            if(action != null)
                action();
        }
    }
}
