/// <summary>
/// Scenes that a global reset can start over in, by build index.
/// </summary>
public enum Shops
{
    HairSalon = 1
}
