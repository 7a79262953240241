/// <summary>
/// The nail product slots of DataManager.Data[CharIndex.Nails].
/// </summary>
public enum CustomizationType
{
    NailColor,
    NailStyle
}
