/*
 * Bounding box shapes are rectangle, ellipse and polygon, and -1 means none.
 */
using UnityEngine;

namespace DragonBones
{
    public enum BoundingBoxType
    {
        None = -1,
        Rectangle = 0,
        Ellipse = 1,
        Polygon = 2,
    }
}
