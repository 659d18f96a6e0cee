/*
 * Names the two shapes a tutorial spotlight can take: a circle or a quad.
 */
namespace President.Tutorial
{
    public enum SpotlightShapeType
    {
        CIRCLE,
        QUAD,
    }
}
