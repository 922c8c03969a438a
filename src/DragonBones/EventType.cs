/*
 * Event kinds: Frame is 10, Sound is 11, and None is -1.
 */
using UnityEngine;

namespace DragonBones
{
    public enum EventType
    {
        None = -1,
        Frame = 10,
        Sound = 11
    }
}
