/// <summary>
/// Rows of DataManager.Data, one per saved character or part.
/// </summary>
public enum CharIndex
{
    Bride = 0,
    Mireasa = 1,
    Nails = 2,
    Pers2 = 3,
    Miri = 4
}
