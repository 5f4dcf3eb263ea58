namespace Assets.Game.AI.Steering
{
    /// <summary>
    /// The steering behaviours an actor can switch on.
    /// </summary>
    public enum BehaviourType
    {
        Seek,
        Flee,
        Arrive,
        ChaseArc,
        MoveTarget,
        ObstacleAvoidance,
    }
}
