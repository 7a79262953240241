/// <summary>
/// Indices of the bride's ring images in the photo room.
/// </summary>
public enum RingPart
{
    Base,
    Materials
}
