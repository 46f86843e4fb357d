public enum SType
{
    High,
    Middle,
    Low
}
