/*
 * Display kinds are image, armature, mesh and bounding box, with -1 meaning none.
 */
namespace DragonBones
{
    public enum DisplayType
    {
        None = -1,
        Image = 0,
        Armature = 1,
        Mesh = 2,
        BoundingBox = 3
    }
}
