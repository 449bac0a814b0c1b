// The host's Room scene, built in code (placeholder until written).
public static class RoomScene
{
    public static void Build() { }
}
