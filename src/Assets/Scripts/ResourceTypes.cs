/// <summary>
/// Resource kinds; None, the value 0, is what an unset field holds.
/// </summary>
public enum ResourceTypes
{
    None,
    Roccia,
    Acqua,
    Pianta
}
