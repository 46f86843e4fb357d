public enum StateID
{
    FollowWalk,
    LostWalk,
    IntoFollow
}
