/*
 * Cross-promotion bubble modes small, big and empty, valued 0, 1 and 2.
 */
namespace AlbeTix.CrossPromotion
{
    public enum BubbleMode
    {
        small,
        big,
        empty
    }
}
