namespace Assets.Source.Utilities
{
    /// <summary>
    /// GameMaster's state change event; the value is the new GameMaster.GameState.
    /// </summary>
    public delegate void onGameMaster(object val);
}
