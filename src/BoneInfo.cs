/*
 * Holds a position, scale and rotation as plain Unity value fields.
 */
using UnityEngine;

public struct BoneInfo
{
    public Vector3 pos;
    public Vector3 scale;
    public Quaternion rot;
}
