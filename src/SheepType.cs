public enum SheepType
{
    head,
    Bighead,
    normal
}
