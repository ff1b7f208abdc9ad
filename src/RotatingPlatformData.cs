/// <summary>
/// One rotating floor: its place in the key list, and the difficulty and index of its entry in the
/// rotating-platform data.
/// </summary>
public class RotatingPlatformData
{
    public int position;
    public int difficulty;
    public int index;
}
