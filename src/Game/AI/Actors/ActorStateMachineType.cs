namespace Assets.Game.AI.Actors
{
    /// <summary>
    /// The state-machine layouts ActorStateMachineFactory builds. The data sheets' FSM column
    /// names one of these (matched exactly, then ignoring case); None keeps the current machine.
    /// </summary>
    public enum ActorStateMachineType
    {
        None,
        Idle,
        TowerCommander,
        TowerEnemyCamp,
        TroopPlayer,
        TroopOpponent,
        TroopOpponentFixed,
        TroopBlaster,
        TroopTortoise,
        ProjectileLaunch,
        ProjectileMelee,
    }
}
