/*
 * Runs the Paint level editor end to end by feeding text commands to Run, then checks
 * Drawing.instance's two layer grids, its attribute table, the children of Level and the UI
 * widgets. At maps a grid cell to the screen pixel at its centre. Tap and Drag build press, move
 * and release sequences from At, so all cell input goes through that one mapping. Each test calls
 * Open first, and Paint or Select then sets the Create or View tool before the input. Dispose
 * fails a test if any script error or "! " log line appeared during it.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The Paint scene (level editor) driven through the host's commands, as a user would.</summary>
public class PaintTests : SceneTest
{
    // The camera starts at (5, 5) with size 5: 108 pixels a world unit, cells 0.64 wide.
    static string At(int x, int y) => Math.Round(454.56 + 69.12 * x) + " " + Math.Round(34.56 + 69.12 * y);
    /// <summary>
    /// Press and release on one cell centre: At(7, 7) gives x = 454.56 + 69.12 * 7 = 938.4 and y =
    /// 34.56 + 483.84 = 518.4, so the commands are "press 938 518" and "release 938 518".
    /// </summary>
    static string[] Tap(int x, int y) => new[] { "press " + At(x, y), "release " + At(x, y) };
    /// <summary>A press on the first cell, a drag over the others, a release on the last.</summary>
    static string[] Drag(params (int x, int y)[] cells) =>
        cells.Select((c, i) => (i == 0 ? "press " : "move ") + At(c.x, c.y))
            .Append("release " + At(cells[^1].x, cells[^1].y)).ToArray();

    static Drawing D => Drawing.instance;
    /// <summary>
    /// An empty cell reads as null, which the delete and move tests assert.
    /// </summary>
    static GameObject Tile(int layer, int x, int y) => D.levels[layer][x, y];
    /// <summary>
    /// The key is x then y, each zero-padded to three digits, so cell (7, 9) is "007009", the same
    /// form the ContainsKey checks use.
    /// </summary>
    static int[] Cell(int layer, int x, int y) => D.gridAttributes[layer][x.ToString("000") + y.ToString("000")].datas;
    /// <summary>
    /// This is the copy held on the tile object itself, which P5 and P9 compare with the cell's
    /// entry in gridAttributes.
    /// </summary>
    static int[] TileData(int layer, int x, int y) => Tile(layer, x, y).GetComponent<GridData_Obj>().datas;
    /// <summary>
    /// Only direct children of Level with exactly this name are counted, so it also shows whether a
    /// removed or replaced tile has left the level.
    /// </summary>
    static int Count(string name) => Obj("Level").transform.Cast<Transform>().Count(t => t.name == name);
    /// <summary>
    /// activeInHierarchy, so an object under an inactive parent counts as hidden.
    /// </summary>
    static bool Shown(string name) => Obj(name).activeInHierarchy;
    static string Text(string name) => Get<Text>(name).text;

    /// <summary>No script threw, in a frame or in a widget's listener (the host prints those "! ...").</summary>
    public override void Dispose()
    {
        // The errors are counted before base.Dispose, so the count covers only the test's own run.
        // The assert comes last so that a failure does not skip the teardown.
        var errors = Engine.Errors.Count + Engine.Log.Count(l => l.StartsWith("! "));
        base.Dispose();
        Assert.Equal(0, errors);
    }

    static void Open()
    {
        Host.Start("Paint");
        // Two frames pass before any assertion reads the scene. P8 and SavedFormat call Open a
        // second time to reload the saved level.
        Run("frames 2");
    }

    /// <summary>Picks piece `item` of category `layer` (so the Create tool) and drags over the cells.</summary>
    static void Paint(int layer, string item, params (int x, int y)[] cells)
    {
        // Clicking a category alone keeps the current tool (P12), so it is the item click that
        // puts the editor into Create (P2).
        Run("click Layer" + layer, "click " + item);
        // Drag reads cells[^1], so it throws when given no cells; every call here passes at least
        // one.
        Run(Drag(cells));
    }

    /// <summary>View tool, then a click on the cell.</summary>
    static void Select(int x, int y)
    {
        Run("click View");
        Run(Tap(x, y));
    }

    [Fact]
    public void P1_Open()
    {
        Open();
        var items = Obj("Content0").transform;
        // Category 0 offers six pieces and category 1 offers four.
        Assert.Equal(6, items.childCount);
        Assert.Equal(4, Obj("Content1").transform.childCount);
        // Item 1 of category 0 is the piece that P2 paints with "click 01" and names "004Grav".
        Assert.Equal("004Grav", items.GetChild(1).Find("01").GetComponent<Image>().sprite.name);
        Assert.Equal("000Pool", D.nameID);
        // Child 1 of an item is active only on the selected item, and item 0 is selected at start.
        Assert.True(items.GetChild(0).GetChild(1).gameObject.activeSelf);
        Assert.False(items.GetChild(1).GetChild(1).gameObject.activeSelf);
        Assert.Equal(Drawing.Type.View, D.type);
        Assert.True(Shown("View/Open"));
        Assert.False(Shown("Create/Open"));
        Assert.Contains("EnterLevelPaint", GameAnalyticsSDK.GameAnalytics.Events);
        // The level starts empty, so every Count below equals what the test itself has painted.
        Assert.Equal(0, Obj("Level").transform.childCount);
    }

    [Fact]
    public void P2_Paint()
    {
        Open();
        Paint(0, "00", (7, 7), (8, 7), (9, 7));
        Assert.Equal(Drawing.Type.Create, D.type);
        Assert.Equal(3, Count("000Pool"));
        // A cell centre in world space is 0.64 * index + 0.32: for (8, 7) that is 5.12 + 0.32 =
        // 5.44 and 4.48 + 0.32 = 4.8.
        Assert.Equal(new Vector3(5.44f, 4.8f, 0), Tile(0, 8, 7).transform.position);
        var first = Tile(0, 7, 7);
        Run(Drag((7, 7), (8, 7)));
        // Painting a cell again with the same piece keeps the existing object rather than making a
        // new one.
        Assert.Same(first, Tile(0, 7, 7));
        Run("click 01");
        Run(Tap(8, 7));
        Assert.Equal("004Grav", Tile(0, 8, 7).name);
        // A different piece on an occupied cell replaces the old tile, so the three pools drop to
        // two.
        Assert.Equal(2, Count("000Pool"));
        Paint(1, "00", (7, 7));
        Assert.Equal("100Wall", Tile(1, 7, 7).name);
        // Painting on layer 1 leaves the layer 0 tile in the same cell untouched.
        Assert.Same(first, Tile(0, 7, 7));
        // A press that starts on the toolbar paints nothing, even dragged over the grid.
        Run("press 960 80", "move " + At(10, 7), "move " + At(11, 7), "release " + At(11, 7));
        Assert.Null(Tile(1, 10, 7));
        Assert.Null(Tile(1, 11, 7));
    }

    [Fact]
    public void P3_Delete()
    {
        Open();
        Paint(0, "00", (7, 7), (8, 7));
        Paint(1, "00", (7, 7));
        Run("click Delete");
        // One Delete tap clears the cell on both layers and removes its attribute entry; the pool
        // at (8, 7) stays.
        Run(Tap(7, 7));
        Assert.Null(Tile(0, 7, 7));
        Assert.Null(Tile(1, 7, 7));
        Assert.False(D.gridAttributes[0].ContainsKey("007007"));
        Assert.Equal(1, Count("000Pool"));
        Assert.Equal(0, Count("100Wall"));
    }

    [Fact]
    public void P4_Select()
    {
        Open();
        Paint(1, "02", (7, 7));
        Select(7, 7);
        Assert.True(Shown("Attributes"));
        Assert.True(Shown("Selected"));
        // The selection marker sits on the chosen tile.
        Assert.Equal(Tile(1, 7, 7).transform.position, Obj("Selected").transform.position);
        Assert.Equal("弹力蘑菇", Text("Name"));
        Assert.Equal("弹力值", Text("Row0"));
        Assert.Equal("1", Get<InputField>("Row0/Field").text);
        // This piece uses the scale control in row 1 and the rotate button in row 2; row 2's text
        // field is hidden and row 10 is not used.
        Assert.True(Shown("Row1/Scale"));
        Assert.True(Shown("Row2/Rotate"));
        Assert.False(Shown("Row2/Field"));
        Assert.False(Shown("Row10"));
        // A tap on an empty cell in View closes the panel and clears the selection.
        Run(Tap(10, 7));
        Assert.False(Shown("Attributes"));
        Assert.False(Shown("Selected"));
    }

    [Fact]
    public void P5_Edit()
    {
        Open();
        Paint(1, "02", (7, 7));
        Select(7, 7);
        var tile = Tile(1, 7, 7).transform;
        float angle = tile.eulerAngles.z;
        // Sets the toggle, types 7 in row 0, picks option 3 in the dropdown and rotates once.
        Run("click Row3/Toggle", "type Row0/Field 7", "choose Row4/Dropdown 3", "click Row2/Rotate");
        // One Rotate click adds 270 degrees modulo 360, so a tile at 0 ends at 270.
        Assert.Equal((angle + 270) % 360, tile.eulerAngles.z, 2);
        Run("type Row1/Scale 0");
        // A scale of 0 leaves the tile at scale 1, while 3 (next) is applied as given.
        Assert.Equal(Vector3.one, tile.localScale);
        Run("type Row1/Scale 3");
        Assert.Equal(Vector3.one * 3, tile.localScale);
        var cell = Cell(1, 7, 7);
        // The first five slots are the row 0 value, the scale, the angle, the toggle (0, off) and
        // the dropdown choice.
        Assert.Equal(new[] { 7, 3, (int)tile.localEulerAngles.z, 0, 3 }, cell.Take(5));
        // The tile's data holds what the cell holds in the panel's 10 rows, the toggle too (isOn: 0).
        Assert.Equal(cell.Take(10), TileData(1, 7, 7).Take(10));
    }

    [Fact]
    public void P6_Move()
    {
        Open();
        Paint(1, "02", (7, 7));
        Select(7, 7);
        var tile = Tile(1, 7, 7);
        Run("type Row0/Field 6");
        // In View, a drag that starts on the selected tile moves it to the release cell and leaves
        // the passed-over cell (8, 7) empty.
        Run("press " + At(7, 7), "move " + At(8, 7), "move " + At(9, 8), "release " + At(9, 8));
        Assert.Null(Tile(1, 7, 7));
        Assert.Null(Tile(1, 8, 7));
        Assert.Equal("107Mush", Tile(1, 9, 8).name);
        Assert.Equal(new Vector3(6.08f, 5.44f, 0), Tile(1, 9, 8).transform.position);
        // The attribute entry follows the tile to its new key "009008", and the old key is
        // removed.
        Assert.Equal(6, Cell(1, 9, 8)[0]);
        Assert.False(D.gridAttributes[1].ContainsKey("007007"));
        Assert.Equal(1, Count("107Mush"));
        // The panel stays open after the move with the typed value, and the marker follows the
        // tile.
        Assert.Equal("6", Get<InputField>("Row0/Field").text);
        Assert.Equal(Tile(1, 9, 8).transform.position, Obj("Selected").transform.position);
    }

    [Fact]
    public void P7_Copy()
    {
        Open();
        Paint(1, "02", (7, 7));
        Select(7, 7);
        Run("type Row0/Field 5", "click Copy");
        // Copy puts a duplicate in the cell to the right, with the edited value, and selects it.
        Assert.Equal("107Mush", Tile(1, 8, 7).name);
        Assert.Equal(5, Cell(1, 8, 7)[0]);
        Assert.Equal(Tile(1, 8, 7).transform.position, Obj("Selected").transform.position);
        // The second Copy starts from the new selection, so it fills (9, 7).
        Run("click Copy");
        Assert.Equal(3, Count("107Mush"));
        Assert.Equal(5, Cell(1, 9, 7)[0]);
        Assert.Same(Tile(1, 9, 7), D.lastViewClickObj);
    }

    [Fact]
    public void P8_SaveAndLoad()
    {
        Open();
        Paint(0, "00", (3, 4));
        Paint(1, "02", (7, 7), (8, 7));
        Select(7, 7);
        // Save comes after the edits, so the stored cell holds the typed value, the scale and the
        // rotation.
        Run("type Row0/Field 8", "type Row1/Scale 2", "click Row2/Rotate", "click Save");
        var saved = Cell(1, 7, 7).ToArray();
        // Open again loads the saved level into a fresh scene.
        Open();
        Assert.Equal("000Pool", Tile(0, 3, 4).name);
        Assert.Equal("107Mush", Tile(1, 8, 7).name);
        var tile = Tile(1, 7, 7).transform;
        Assert.Equal(new Vector3(4.8f, 4.8f, 0), tile.position);
        Assert.Equal(saved, Cell(1, 7, 7));
        // The stored values are 8, 2 and 271, and the reloaded tile's rotation matches the angle
        // slot, as asserted below.
        Assert.Equal(new[] { 8, 2, 271 }, saved.Take(3));
        Assert.Equal(Vector3.one * 2, tile.localScale);
        Assert.Equal(271, tile.eulerAngles.z, 2);
        // Only the three saved tiles are in Level, so loading adds nothing twice.
        Assert.Equal(3, Obj("Level").transform.childCount);
    }

    [Fact]
    public void P9_TestMode()
    {
        Open();
        Paint(0, "00", (3, 4));
        Paint(1, "03", (7, 7));
        // A freshly painted piece of this kind holds -1 in its first slot until Test mode copies
        // the cell data onto the tile.
        Assert.Equal(-1, TileData(1, 7, 7)[0]);
        // Test mode hides the editing UI and the attribute panel; clicking View brings them back.
        Run("click Test");
        Assert.Equal(Drawing.Type.Test, D.type);
        Assert.False(Shown("CreateUI"));
        Assert.False(Shown("Background"));
        Assert.False(Shown("Attributes"));
        Assert.True(Shown("Test/Open"));
        Assert.Equal(Cell(1, 7, 7), TileData(1, 7, 7));
        Assert.Equal(Cell(0, 3, 4), TileData(0, 3, 4));
        Run("click View");
        Assert.True(Shown("CreateUI"));
        Assert.True(Shown("Background"));
    }

    [Fact]
    public void P10_Camera()
    {
        Open();
        var cam = Obj("Main Camera").transform;
        // A drag of (-108, -108) pixels moves the camera by (+1, +1): the camera moves against the
        // pointer, 108 pixels to a world unit.
        Run("press 960 540", "move 852 432", "release 852 432");
        Assert.Equal(new Vector3(6, 6, -10), cam.position);
        // A drag of (+960, +540) would give x = 6 - 8.89 = -2.89 but ends at 0, so x is held at 0;
        // y = 6 - 540 / 108 = 1 is inside the range.
        Run("press 960 540", "move 1920 1080", "release 1920 1080");
        Assert.Equal(new Vector3(0, 1, -10), cam.position);
        // From size 5, one notch in gives 3 and two notches out give 7, so each notch changes the
        // size by 2. The 120 frames let the zoom settle.
        Run("scroll 1", "frames 120");
        Assert.Equal(3, Get<Camera>("Main Camera").orthographicSize, 1);
        Run("scroll -1", "scroll -1", "frames 120");
        Assert.Equal(7, Get<Camera>("Main Camera").orthographicSize, 1);
    }

    [Fact]
    public void P11_Joining()
    {
        Open();
        // A zone tile (category 0) under the middle wall is no neighbour of the walls.
        Paint(0, "01", (8, 7));
        Paint(1, "00", (7, 7), (8, 7), (9, 7), (9, 8));
        // Frames pass before the sprites are read so that the walls can refresh after the paint.
        Run("frames 10");
        string Sprite(int x, int y) => Tile(1, x, y).GetComponent<SpriteRenderer>().sprite.name;
        // Each sprite follows the wall's layer-1 neighbours: the left end, the middle and the
        // corner of the row, and the piece above the corner.
        Assert.Equal(new[] { "100Wall-h3", "100Wall-h2", "100Wall-h1", "100Wall-v1" }, new[] { Sprite(7, 7), Sprite(8, 7), Sprite(9, 7), Sprite(9, 8) });
        Run("click Delete");
        Run(Tap(8, 7));
        Run("frames 10");
        // With (8, 7) gone, (7, 7) has no neighbour and (9, 7) only the wall above it.
        Assert.Equal("100Wall-h0", Sprite(7, 7));
        Assert.Equal("100Wall-v3", Sprite(9, 7));
        // A middle wall turned end (its right neighbour gone) is a middle again once that is back.
        Paint(1, "00", (8, 7), (9, 7), (10, 7));
        Run("click Delete");
        // Deleting (10, 7) turns (9, 7) into an end; repainting (10, 7) makes it a middle again.
        Run(Tap(10, 7));
        Run("frames 10");
        Assert.Equal("100Wall-h1", Sprite(9, 7));
        Paint(1, "00", (10, 7));
        Run("frames 10");
        Assert.Equal("100Wall-h2", Sprite(9, 7));
    }

    [Fact]
    public void P12_Switch()
    {
        Open();
        // Switching category opens its panel and selects its first piece while the tool stays
        // View.
        Run("click Layer1");
        Assert.True(Shown("Panel1"));
        Assert.False(Shown("Panel0"));
        Assert.True(Shown("Layer1/Open"));
        Assert.False(Shown("Layer0/Open"));
        Assert.Equal("100Wall", D.nameID);
        Assert.Equal(Drawing.Create_Layer.layer_1, D.create_Layer);
        Assert.Equal(Drawing.Type.View, D.type);
        // The chosen tool survives a category switch: after Layer0 it is still Delete.
        Run("click Delete");
        Assert.Equal(Drawing.Type.Delete, D.type);
        Assert.True(Shown("Delete/Open"));
        Assert.False(Shown("View/Open"));
        Run("click Layer0");
        Assert.Equal("000Pool", D.nameID);
        Assert.Equal(Drawing.Type.Delete, D.type);
    }

    [Fact]
    public void CapsStopAndFreeOnDelete()
    {
        Open();
        Paint(0, "03", (3, 5), (4, 5));
        Paint(0, "04", (3, 6), (4, 6));
        Paint(0, "05", (3, 7), (4, 7), (5, 7), (6, 7), (7, 7), (8, 7), (9, 7));
        // Start and goal are capped at one each and respawn points at five. Further cells in a
        // drag stay empty, as the null asserts below show.
        Assert.Equal(new[] { 1, 1, 5 }, new[] { Count("008Strt"), Count("009Goal"), Count("010Resp") });
        Assert.Null(Tile(0, 4, 5));
        Assert.Null(Tile(0, 8, 7));
        Run("click Delete");
        // Deleting one start and one respawn frees a place under each cap, so the next paints
        // succeed, but only one more respawn fits.
        Run(Tap(3, 5));
        Run(Tap(3, 7));
        Paint(0, "03", (5, 5));
        Paint(0, "05", (8, 7), (9, 7));
        Assert.Equal("008Strt", Tile(0, 5, 5).name);
        Assert.Equal("010Resp", Tile(0, 8, 7).name);
        Assert.Null(Tile(0, 9, 7));
        // A frame passes before counting so that any deferred destroy has taken the deleted tiles
        // out of Level.
        Run("frames 1");
        Assert.Equal(new[] { 1, 5 }, new[] { Count("008Strt"), Count("010Resp") });
    }

    [Fact]
    public void CopyCountsOnceTowardsTheCap()
    {
        Open();
        Paint(0, "05", (3, 7));
        Select(3, 7);
        // One painted respawn plus five copies: copies fill (4, 7) to (7, 7), and the fifth is
        // refused at the cap of five.
        Run("click Copy", "click Copy", "click Copy", "click Copy", "click Copy");
        Assert.Equal(5, Count("010Resp"));
        Assert.Null(Tile(0, 8, 7));
    }

    [Fact]
    public void SavedFormatAndSevenCharacterNames()
    {
        Open();
        Paint(1, "00", (12, 3), (7, 9));
        Run("click Save");
        // one starts as "x" so that the assert shows Load overwrote it.
        string one = "x", two = "";
        Assert.True(LoadData.Load(ref one, Data, "MapInfoDataOne"));
        Assert.True(LoadData.Load(ref two, Data, "MapInfoDataTwo"));
        // Nothing was painted on layer 0, so its saved text is empty.
        Assert.Equal("", one);
        string ones = string.Join("#", Enumerable.Repeat("1", 15));
        // Tiles are written as xxxyyy plus the name and joined with "|". After "!" come the
        // attribute entries: xxxyyy, the name's first three characters, "@", then 15 values joined
        // with "#".
        Assert.Equal("007009100Wall|012003100Wall!012003100@" + ones + "|007009100@" + ones, two);
        // A hand-made layer 0 record with two tiles, one attribute entry and only two values, then
        // reloaded below.
        LoadData.Save("004006006Wind|005006004Grav!004006006@2#90", Data, "MapInfoDataOne");
        Open();
        Assert.Equal("006Wind", Tile(0, 4, 6).name);
        Assert.Equal("004Grav", Tile(0, 5, 6).name);
        Assert.Equal(90, Tile(0, 4, 6).transform.eulerAngles.z, 2);
        // The two stored values land in the first two slots and the third reads -1.
        Assert.Equal(new[] { 2, 90, -1 }, Cell(0, 4, 6).Take(3));
        // The layer 1 walls still load from the save, which was left as it was.
        Assert.Equal(2, Count("100Wall"));
    }

    [Fact]
    public void PanelCloseSavesOrDiscards()
    {
        Open();
        Paint(1, "00", (7, 7));
        Select(7, 7);
        Run("type Row2/Field 9");
        // Closing the panel by a tap elsewhere keeps the value typed in it.
        Run(Tap(10, 7));
        Assert.Equal(9, Cell(1, 7, 7)[2]);
        Assert.False(Shown("Attributes"));
        Run(Tap(7, 7));
        // Switching to Create instead closes the panel and drops the typed 4; the saved 9 stays,
        // as reselecting shows.
        Run("type Row2/Field 4", "click Create");
        Assert.False(Shown("Attributes"));
        Assert.False(Shown("Selected"));
        Assert.Equal(9, Cell(1, 7, 7)[2]);
        Select(7, 7);
        Assert.Equal("9", Get<InputField>("Row2/Field").text);
    }

    [Fact]
    public void BothLayersAlternate()
    {
        Open();
        Paint(0, "00", (7, 7));
        Paint(1, "00", (7, 7));
        Select(7, 7);
        Assert.Equal("地面墙", Text("Name"));
        Assert.Same(Tile(1, 7, 7), D.lastViewClickObj);
        // Each tap on an occupied cell in View switches between its layer 1 and layer 0 tiles,
        // starting with layer 1.
        Run(Tap(7, 7));
        Assert.Equal("溺水区", Text("Name"));
        Assert.Same(Tile(0, 7, 7), D.lastViewClickObj);
        Run(Tap(7, 7));
        Assert.Equal("地面墙", Text("Name"));
    }
}
