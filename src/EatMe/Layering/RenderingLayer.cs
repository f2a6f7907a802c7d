/*
 * Holds a single layer name, Character, with value 0.
 */
namespace EatMe.Layering
{
    public enum RenderingLayer
    {
        Character
    }
}
