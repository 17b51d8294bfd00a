/// <summary>
/// The table loop runs clockwise on screen: direction 0 up the left edge, 1 along the top, 2 down
/// the right edge, 3 along the bottom.
/// </summary>
public static class TableCircle
{
    public static float getDirectRotation(int direction)
    {
        return direction * 90f;
    }
}
