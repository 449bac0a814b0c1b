/*
 * Unit checks for four library helpers: the constructor resets the engine, then each fact writes
 * through a helper and asserts what comes back, including the missing-key, empty and boundary
 * cases.
 */
using elnotec.Utilities;
using Photon.Compression;
using UnityEngine;
using Xunit;

/// <summary>The library calls C1-C4.</summary>
public class LibraryTests : SceneTest
{
    /// <summary>
    /// xUnit builds a new instance for every fact, so this Reset runs before each test.
    /// </summary>
    public LibraryTests() => Engine.Reset();

    [Fact]
    public void C1_PlayerPrefsX()
    {
        PlayerPrefsX.SetIntArray("i", 1, 2, 3);
        PlayerPrefsX.SetBoolArray("b", true, false);
        PlayerPrefsX.SetStringArray("s", "a", "b c");
        PlayerPrefsX.SetVector3("v", new Vector3(1, 2.5f, -3));
        // The reads below expect the stored values to survive this Reset.
        Engine.Reset();
        Assert.Equal(new[] { 1, 2, 3 }, PlayerPrefsX.GetIntArray("i"));
        Assert.Equal(new[] { true, false }, PlayerPrefsX.GetBoolArray("b"));
        Assert.Equal(new[] { "a", "b c" }, PlayerPrefsX.GetStringArray("s"));
        Assert.Equal(new Vector3(1, 2.5f, -3), PlayerPrefsX.GetVector3("v"));
        // A missing key gives an empty array and Vector3.zero.
        Assert.Empty(PlayerPrefsX.GetIntArray("none"));
        Assert.Equal(Vector3.zero, PlayerPrefsX.GetVector3("none"));
        // Defaults only where the key is missing; an empty array is not stored.
        Assert.Equal(new[] { 7, 7, 7 }, PlayerPrefsX.GetIntArray("none", 7, 3));
        // The string overload takes the separator first, then the default value and the count:
        // here two copies of "d".
        Assert.Equal(new[] { "d", "d" }, PlayerPrefsX.GetStringArray("none", '|', "d", 2));
        // Storing no values returns false. The next line shows the earlier 1, 2, 3 is still there
        // and the (7, 3) defaults are not used.
        Assert.False(PlayerPrefsX.SetIntArray("i"));
        Assert.Equal(new[] { 1, 2, 3 }, PlayerPrefsX.GetIntArray("i", 7, 3));
        PlayerPrefsX.SetFloatArray("f", 1, 2);
        // Two floats stored under this key do not read back as a Vector3, which gives zero.
        Assert.Equal(Vector3.zero, PlayerPrefsX.GetVector3("f"));
    }

    [Fact]
    public void C2_LoadData()
    {
        Assert.True(LoadData.Save("map|1", Data, "m"));
        string s = null, t = "keep";
        Assert.True(LoadData.Load(ref s, Data, "m"));
        Assert.Equal("map|1", s);
        // When the name is missing, Load returns false and leaves the ref value unchanged.
        Assert.False(LoadData.Load(ref t, Data, "none"));
        Assert.Equal("keep", t);
    }

    [Fact]
    public void C3_LiteCrusher()
    {
        // Bits needed to hold 0..max: 0 needs none, 5 (binary 101) needs 3, and uint.MaxValue
        // needs all 32.
        Assert.Equal(0, LiteCrusher.GetBitsForMaxValue(0));
        Assert.Equal(3, LiteCrusher.GetBitsForMaxValue(5));
        Assert.Equal(32, LiteCrusher.GetBitsForMaxValue(uint.MaxValue));
    }

    [Fact]
    public void C4_MarkerNameType()
    {
        Assert.Equal(MarkerType.NPC, new MarkerNameType("NPC").type);
        // The lowercase name is expected to give 1 from enumNames.
        Assert.Equal(1, NameTypeUtils.GetVitalTypeForName("npc", MarkerNameType.enumNames));
    }
}
