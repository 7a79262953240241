/// <summary>
/// The ring's item categories in IAPItems, RingManager.MainIndex - 1.
/// </summary>
public enum CategoryTag
{
    RingShape = 0,
    RingColor = 1,
    RingMaterials = 2
}
