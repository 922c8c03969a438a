/*
 * Armature kinds, with None at -1 and the others counting from zero.
 */
namespace DragonBones
{
    public enum ArmatureType
    {
        None = -1,
        Armature = 0,
        MovieClip = 1,
        Stage = 2
    }
}
