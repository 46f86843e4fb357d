public enum Transition
{
    SawPlayer,
    LostBoss,
    SawBoss,
    LostPlayer
}
