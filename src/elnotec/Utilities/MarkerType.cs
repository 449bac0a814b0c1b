namespace elnotec.Utilities
{
    /// <summary>The kinds of marker a MarkerNameType names.</summary>
    public enum MarkerType
    {
        None, Custom, Default, Player, NPC
    }
}
