/*
 * Runs a two-layer, 400 by 400 tile editor. Start builds the grids, loads each layer from its save
 * file, then pushes the saved per-cell numbers into the placed objects. Each frame, Update first
 * tracks whether the press began over UI, then acts by mode: View selects, drags and pans; Create
 * paints the chosen prefab; Delete clears both layers under the pointer. levels holds the placed
 * objects and gridAttributes holds per-cell numbers keyed by six-digit coordinate strings;
 * creating and deleting cells update both, along with the panel's per-kind counts. Save writes
 * both layers back in the text format _Load reads.
 */
using System.Collections.Generic;
using UnityEngine;

public class Drawing : MonoBehaviour
{
    /// <summary>
    /// Editor mode read by Update; Test has no behaviour in the switch.
    /// </summary>
    public enum Type
    {
        Create, Delete, View, Test
    }
    /// <summary>
    /// Layer that Create mode paints into; its integer value indexes levels and gridAttributes.
    /// </summary>
    public enum Create_Layer
    {
        layer_0, layer_1
    }
    public Type type;
    public Create_Layer create_Layer;
    //预制品父物体
    public Transform prefabParent;
    /// <summary>
    /// Marker moved onto and shown over whichever object is selected in View mode or by _Copy.
    /// </summary>
    public GameObject selectedObj;
    //预制品列表
    public List<GameObject> prefabList;
    //预制品集合数组
    public GameObject[][,] levels = null;
    //每格的数据字典数组
    public Dictionary<string, GridAttribute>[] gridAttributes;
    private UI_CreateLevel createLevelScript;

    //当前鼠标是否点击在UI上
    private bool isUiDown = false;

    //相机是否移动中
    private bool isCameraMove;
    //相机最后移动时鼠标的位置
    private Vector3 lastMousePosition;

    //面板属性
    [System.NonSerialized]
    public UI_AttributePanel panel;
    //预制品nameID
    [System.NonSerialized]
    public string nameID;
    //代码切换面板标识
    private bool isPanelSwitch = false;
    //最后的鼠标位置
    private Vector2 lastMousePos;
    //查看时点击物体
    [System.NonSerialized]
    public GameObject lastViewClickObj = null;
    //是否进行位置互换
    private bool isTransposition;
    /// <summary>
    /// Layer index and cell of the current View selection; _Copy, _Ratate, _Scale and the drag code
    /// all act on this cell.
    /// </summary>
    private int lastViewid;
    private int lastViewX;
    private int lastViewY;
    /// <summary>
    /// Orthographic size now shown and the target it eases toward; zooming keeps the target between
    /// 3 and 7.
    /// </summary>
    private float currentDistance = 5;
    private float desiredDistance = 5; 

    #region Instance
    /// <summary>
    /// Set in Awake, so other scripts can reach the editor once it has awoken; a later Drawing
    /// would replace it.
    /// </summary>
    private static Drawing _instance = null;
    public static Drawing instance { get => _instance; }
    #endregion

    #region GridAttribute
    /// <summary>
    /// Per-cell record: in this code kindID is filled only when loading, and datas holds fifteen
    /// numbers where -1 means unset; GameInitialize copies datas into the cell's GridData_Obj.
    /// </summary>
    public class GridAttribute
    {
        public string kindID = "";
        public int[] datas = {-1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1};
    }
    #endregion

    /// <summary>
    /// Registers the singleton and initialises both UI components before any Start runs, so Start
    /// can load tiles through _CreategGrid, which asks the panel about counts.
    /// </summary>
    private void Awake()
    {
        _instance = this;

        panel = GetComponent<UI_AttributePanel>();
        panel.Init();
        createLevelScript = GetComponent<UI_CreateLevel>();
        createLevelScript.Init();
    }

    private void Start()
    {

        // Allocates two layers of 400 by 400 cells and one attribute dictionary per layer; these
        // must exist before _Load, which writes into both.
        levels = new GameObject[2][,];
        gridAttributes = new Dictionary<string, GridAttribute>[2];
        for(int i = 0; i < gridAttributes.Length; i++)
            gridAttributes[i] = new Dictionary<string, GridAttribute>();
        for (int i = 0; i < levels.Length; i++)
            levels[i] = new GameObject[400, 400];
        createLevelScript = GetComponent<UI_CreateLevel>();
        _Load(0, "MapInfoDataOne");
        _Load(1, "MapInfoDataTwo");
        // Runs after both loads, so each loaded cell object exists when its saved numbers are
        // copied in.
        GameInitialize();
    }

    public void GameInitialize()
    {
        for (int i = 0; i < gridAttributes.Length; i++)
        {
            foreach (string key in gridAttributes[i].Keys)
            {
                // Keys are six digits, three for x then three for y; for example "005042" gives x
                // 5 and y 42.
                int x = int.Parse(key.Substring(0, 3));
                int y = int.Parse(key.Substring(3, 3));
                GridData_Obj obj = levels[i][x, y].GetComponent<GridData_Obj>();
                for (int j = 0; j < gridAttributes[i][key].datas.Length; j++)
                {
                    obj.datas[j] = gridAttributes[i][key].datas[j];
                }
            }
        }
    }

    private void Update()
    {
        // Runs before the mode switch, so a press that starts over UI is flagged on the same frame
        // and the mode handlers below return early.
        CameraMoveAndIsUI();
        switch (type)
        {
            case Type.View:
                if (isUiDown) return;
                // A press on the cell that holds the current selection, in either layer, starts a
                // drag that moves it.
                if (Create_Tool.GetMouseButtonDown(0))
                {
                    lastMousePos = Input.mousePosition;
                    if (lastViewClickObj != null)
                    {
                        Vector2 p = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                        // Converts a world position to a cell of 0.64 units: x 1.0 gives 1.0 /
                        // 0.64 = 1.5625, ceiling 2, cell 1; a coordinate of 0 or below gives -1
                        // and fails the range check.
                        var x = (int)Mathf.Ceil(p.x / 0.64f) - 1;
                        var y = (int)Mathf.Ceil(p.y / 0.64f) - 1;
                        if (x > -1 && y > -1 && x < 400 && y < 400)
                        {
                            if (levels[0][x, y] == lastViewClickObj)
                            {
                                isTransposition = true;
                            }
                            else if (levels[1][x, y] == lastViewClickObj)
                            {
                                isTransposition = true;
                            }
                        }
                    }
                }
                // While an object is being dragged the camera does not pan; otherwise CameraMove
                // handles pan and zoom.
                if(isTransposition)
                {
                    Vector2 p = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                    var x = (int)Mathf.Ceil(p.x / 0.64f) - 1;
                    var y = (int)Mathf.Ceil(p.y / 0.64f) - 1;
                    if (x > -1 && y > -1 && x < 400 && y < 400)
                    {
                        // Moves only onto an empty cell of the selected object's own layer and
                        // only when the cell has changed, so holding still does nothing.
                        if (levels[lastViewid][x, y] == null)
                        {
                            if (lastViewX != x || lastViewY != y)
                            {
                                panel.PanelShow("-1", "", "");
                                // Copies the old cell's numbers before _DeleteGrid removes its
                                // entry, then recreates the same prefab at the new cell.
                                string key = lastViewX.ToString("000") + lastViewY.ToString("000");
                                GridAttribute g = null;
                                if(gridAttributes[lastViewid].ContainsKey(key))
                                {
                                    g = new GridAttribute();
                                    for(int i = 0; i < gridAttributes[lastViewid][key].datas.Length;i++)
                                    {
                                        g.datas[i] = gridAttributes[lastViewid][key].datas[i];
                                    }
                                }
                                string nameid = levels[lastViewid][lastViewX, lastViewY].name;
                                _DeleteGrid(lastViewid, lastViewX, lastViewY);
                                levels[lastViewid][lastViewX, lastViewY] = null;
                                lastViewX = x;
                                lastViewY = y;
                                lastViewClickObj = _CreategGrid(lastViewid, lastViewX, lastViewY, nameid);
                                key = lastViewX.ToString("000") + lastViewY.ToString("000");
                                // _CreategGrid gave the new cell a fresh entry of all 1s; the
                                // copied numbers replace it here.
                                if(gridAttributes[lastViewid].ContainsKey(key))
                                {
                                    gridAttributes[lastViewid][key] = g;
                                }
                                // Refreshes and saves the panel for the new cell so the panel
                                // state follows the moved object.
                                panel.PanelShow(lastViewClickObj.name.Substring(0, 3), lastViewX.ToString("000"), lastViewY.ToString("000"));
                                panel.PanelSave(lastViewid, lastViewX.ToString("000"), lastViewY.ToString("000"));
                                selectedObj.transform.position = levels[lastViewid][x, y].transform.position;
                                selectedObj.SetActive(true);
                            }
                        }
                    }
                }
                else
                {
                    CameraMove();
                }

                if (Create_Tool.GetMouseButtonUp(0))
                {
                    isTransposition = false;
                    // A release more than 50 pixels from the press point counts as a drag or pan,
                    // not a click, so the selection is left unchanged.
                    if (Vector2.Distance(lastMousePos, Input.mousePosition) > 50) return;
                    Vector2 p = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                    var x = (int)Mathf.Ceil(p.x / 0.64f) - 1;
                    var y = (int)Mathf.Ceil(p.y / 0.64f) - 1;
                    if (x > -1 && y > -1 && x < 400 && y < 400)
                    {
                        // A click on a cell that is empty in both layers clears the panel.
                        if (levels[0][x, y] == null && levels[1][x, y] == null)
                        {
                            panel.PanelShow("-1", "", "");
                            return;
                        }
                        if (levels[0][x, y] != null && levels[1][x, y] != null)
                        {
                            // With both layers filled, repeated clicks alternate layers: the first
                            // uses layer 1, the next layer 0, and so on.
                            int k = isPanelSwitch ? 0 : 1;
                            panel.PanelShow(levels[k][x, y].name.Substring(0, 3), x.ToString("000"), y.ToString("000"));
                            selectedObj.transform.position = levels[k][x, y].transform.position;
                            selectedObj.SetActive(true);
                            isPanelSwitch = !isPanelSwitch;
                            lastViewClickObj = levels[k][x, y];
                            lastViewid = k;
                            lastViewX = x;
                            lastViewY = y;
                            return;
                        }
                        // Only one layer is filled here; select that object and remember its layer
                        // and cell.
                        for (int k = 0; k < levels.Length; k++)
                        {
                            if (levels[k][x, y] != null)
                            {
                                selectedObj.transform.position = levels[k][x, y].transform.position;
                                panel.PanelShow(levels[k][x, y].name.Substring(0, 3), x.ToString("000"), y.ToString("000"));
                                selectedObj.SetActive(true);
                                lastViewClickObj = levels[k][x, y];
                                lastViewid = k;
                                lastViewX = x;
                                lastViewY = y;
                                break;
                            }
                        }
                    }
                    else
                    {
                        // A click outside the grid clears the panel.
                        panel.PanelShow("-1", "", "");
                    }
                }
                break;
            case Type.Create:
                if (isUiDown) return;
                if (Create_Tool.GetMouseButton(0))
                {
                    // Painting repeats on every frame the button is held, so dragging paints a
                    // stroke of cells.
                    _Drawing(levels[(int)create_Layer]);
                }
                break;
            case Type.Delete:
                if (isUiDown) return;
                if (Create_Tool.GetMouseButton(0))
                {
                    // Passes all layers, so deleting clears the pointer's cell in both.
                    _Delete(levels);
                }
                break;
            case Type.Test:

                break;
        }
    }

    /// <summary>
    /// Sets isUiDown when a press begins over UI and clears it on release, so the editor ignores
    /// the whole press-to-release gesture.
    /// </summary>
    private void CameraMoveAndIsUI()
    {
        //UI检测
        if (Create_Tool.GetMouseButtonDown(0))
        {
            if (Create_Tool.ClickUIorNot())
            {
                isUiDown = true;
            }
        }
        if (isUiDown)
        {
            if (Create_Tool.GetMouseButtonUp(0))
            {
                isUiDown = false;
            }
        }
    }

    /// <summary>
    /// Pans by dragging and zooms with the scroll wheel; only View mode calls it, and only when no
    /// object drag is under way.
    /// </summary>
    private void CameraMove()
    {
        if (Create_Tool.GetMouseButtonDown(0))
        {
            isCameraMove = true;
        }
        if (Create_Tool.GetMouseButtonUp(0))
        {
            isCameraMove = false;
            lastMousePosition = Vector3.zero;
        }

        if (isCameraMove)
        {
            // A lastMousePosition of zero marks that no sample has been taken yet in this drag, so
            // the first frame only records a position instead of jumping.
            if (lastMousePosition != Vector3.zero)
            {
                // Subtracts how far the pointer moved in world units so the map follows the
                // pointer; clamping to 0..256 keeps the camera centre over the 400 × 0.64 = 256
                // unit grid.
                Camera.main.transform.position -= Camera.main.ScreenToWorldPoint(Input.mousePosition) - lastMousePosition;
                Vector3 tempPos = Camera.main.transform.position;
                tempPos.x = Mathf.Clamp(tempPos.x, 0, 256);
                tempPos.y = Mathf.Clamp(tempPos.y, 0, 256);
                Camera.main.transform.position = tempPos;
            }
            lastMousePosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        }

        // The scroll step scales with the current target: at 5, with scroll 0.1 and deltaTime
        // 0.02, 0.1 × 0.02 × 40 × 5 = 0.4, so the target drops to 4.6.
        desiredDistance -= Input.GetAxis("Mouse ScrollWheel") * Time.deltaTime * 40 * Mathf.Abs(desiredDistance);
        desiredDistance = Mathf.Clamp(desiredDistance, 3f, 7f);

        // Eases the shown size toward the target each frame instead of snapping.
        currentDistance = Mathf.Lerp(currentDistance, desiredDistance, Time.deltaTime * 5);
        Camera.main.orthographicSize = currentDistance;
    }

    /// <summary>
    /// Linear search for a prefab whose name equals the full name id; returns -1 when none matches.
    /// </summary>
    private int _GetNameIndex(string _NameID)
    {
        for (int i = 0; i < prefabList.Count; i++)
        {
            if (prefabList[i].name == _NameID)
            {
                return i;
            }
        }
        return -1;
    }

    /// <summary>
    /// Places prefab _NameID at cell (x, y) of layer _layer and returns the instance, or null when
    /// the panel reports that its kind, the first three characters, is at its limit.
    /// </summary>
    private GameObject _CreategGrid(int _layer, int x, int y, string _NameID)
    {
        if (panel.IsCountMax(_NameID.Substring(0, 3))) 
        {
            return null;
        }
        int prefabIndex = _GetNameIndex(_NameID);

        //创建预制品
        GameObject go = GameObject.Instantiate(prefabList[prefabIndex], prefabParent);
        //预制品kindId属性设置
        GridData_Obj obj = go.GetComponent<GridData_Obj>();
        // Only objects with GridData_Obj are recorded in levels; otherwise the instance is
        // returned without being stored.
        if (obj != null)
        {
            obj.kindId = prefabList[prefabIndex].name.Substring(0, 3);
            levels[_layer][x, y] = go;
            levels[_layer][x, y].name = prefabList[prefabIndex].name;
            // Centres the object in its cell: cell 1 sits at 0.64 + 0.32 = 0.96.
            levels[_layer][x, y].transform.position = new Vector3(x * 0.64f + 0.64f / 2, y * 0.64f + 0.64f / 2, 0);
            string key = x.ToString("000") + y.ToString("000");
            // An existing entry, such as one loaded from file, is kept; only new cells get the
            // default of all 1s.
            if (!gridAttributes[_layer].ContainsKey(key))
            {
                GridAttribute g = new GridAttribute();
                for (int i=0; i<g.datas.Length; i++)
                {
                    g.datas[i] = 1;
                }
                gridAttributes[_layer].Add(key, g);
            }
        }
        return go;
    }

    /// <summary>
    /// Clears one cell: decrements the kind's count so the limit check frees a slot, destroys the
    /// object and drops its numbers.
    /// </summary>
    private void _DeleteGrid(int _layer, int x, int y)
    {
        if (levels[_layer][x, y] != null)
        {
            string key = levels[_layer][x, y].name.Substring(0, 3);
            if(panel.countDictionary.ContainsKey(key))
                panel.countDictionary[key]--;
        }
        Destroy(levels[_layer][x, y]);
        levels[_layer][x, y] = null;
        string k = x.ToString("000") + y.ToString("000");
        if (gridAttributes[_layer].ContainsKey(k))
        {
            gridAttributes[_layer].Remove(k);
        }
    }

    /// <summary>
    /// Paints nameID into the cell under the pointer on the create layer; the parameter is that
    /// layer's array.
    /// </summary>
    private void _Drawing(GameObject[,] levels)
    {
        //1、获得世界摄像机射出的按鼠标单机位置的射线，这里是在此物体上
        Vector2 clickWorldPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        //2、将点击坐标向量上下取整得到格子坐标
        var x = (int)Mathf.Ceil(clickWorldPos.x / 0.64f) - 1;
        var y = (int)Mathf.Ceil(clickWorldPos.y / 0.64f) - 1;
        //3、判断格子坐标是否有物体，不为空并同类返回，不为空异类则删除物体并继续
        if (x > -1 && y > -1 && x < 400 && y < 400)
        {
            if (levels[x, y] != null)
            {
                // The same name returns early, so holding the button doesn't rebuild the tile
                // every frame; a different name removes the old tile first.
                if (levels[x, y].name != nameID)
                {//删除格子
                    _DeleteGrid((int)create_Layer, x, y);
                }
                else
                {
                    return;
                }
            }
            _CreategGrid((int)create_Layer, x, y, nameID);
        }
    }

    /// <summary>
    /// Duplicates the selected object, with its numbers, into the cell to its right on the same
    /// layer, replacing any occupant, then selects the copy.
    /// </summary>
    public void _Copy()
    {
        if (lastViewClickObj == null) return;
        string kind = lastViewClickObj.name.Substring(0, 3);
        if (panel.IsCountMax(kind)) return;
        // IsCountMax has counted the copy; _CreategGrid below counts it again, so this one is undone.
        if (panel.countDictionary.ContainsKey(kind)) panel.countDictionary[kind]--;
        if (lastViewX + 1 > -1 && lastViewY > -1 && lastViewX + 1 < 400 && lastViewY < 400)
        {
            panel.PanelShow("-1", "", "");
            string key = lastViewX.ToString("000") + lastViewY.ToString("000");
            GridAttribute g = null;
            if (gridAttributes[lastViewid].ContainsKey(key))
            {
                g = new GridAttribute();
                for (int i = 0; i < gridAttributes[lastViewid][key].datas.Length; i++)
                {
                    g.datas[i] = gridAttributes[lastViewid][key].datas[i];
                }
            }
            if(levels[lastViewid][lastViewX+1, lastViewY] != null)
            {
                _DeleteGrid(lastViewid, lastViewX + 1, lastViewY);
            }
            lastViewClickObj = _CreategGrid(lastViewid, lastViewX+1, lastViewY, levels[lastViewid][lastViewX, lastViewY].name);
            if (gridAttributes[lastViewid].ContainsKey((lastViewX + 1).ToString("000") + lastViewY.ToString("000")))
            {
                gridAttributes[lastViewid][(lastViewX + 1).ToString("000") + lastViewY.ToString("000")] = g;
            }
            selectedObj.transform.position = levels[lastViewid][lastViewX+1, lastViewY].transform.position;
            selectedObj.SetActive(true);
            isPanelSwitch = !isPanelSwitch;
            panel.PanelShow(lastViewClickObj.name.Substring(0, 3), (lastViewX + 1).ToString("000"), lastViewY.ToString("000"));
            panel.PanelSave(lastViewid, (lastViewX+1).ToString("000"), lastViewY.ToString("000"));
            // Moves the selection to the copy, so the next call copies one cell further right and
            // repeated calls extend a row.
            lastViewX += 1;
        }
    }

    /// <summary>
    /// The default -1 turns the selected object 90 degrees clockwise from its current angle; any
    /// other value sets that absolute z angle.
    /// </summary>
    public void _Ratate(int num=-1)
    {
        Transform tran = levels[lastViewid][lastViewX, lastViewY].transform;
        if (num == -1)
            tran.rotation = Quaternion.Euler(0, 0, tran.localEulerAngles.z - 90);
        else
            tran.rotation = Quaternion.Euler(0, 0, num);
    }

    /// <summary>
    /// Sets a uniform scale on the selected object; 0 is treated as 1.
    /// </summary>
    public void _Scale(int num=1)
    {
        Transform tran = levels[lastViewid][lastViewX, lastViewY].transform;
        if (num == 0) num = 1;
        tran.localScale = Vector3.one * num;
    }

    /// <summary>
    /// The pointer cell is computed inside the loop but is the same for each layer, so both layers
    /// lose that cell.
    /// </summary>
    private void _Delete(GameObject[][,] levels)
    {
        for (int i = 0;i<levels.Length;i++)
        {
            Vector2 clickWorldPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            var x = (int)Mathf.Ceil(clickWorldPos.x / 0.64f) - 1;
            var y = (int)Mathf.Ceil(clickWorldPos.y / 0.64f) - 1;
            if (x > -1 && y > -1 && x < 400 && y < 400)
            {
                _DeleteGrid(i, x, y);
            }
        }
    }

    /// <summary>
    /// Reads a saved layer. Before '!' come '|'-separated tiles of six coordinate digits plus a
    /// seven-character prefab name; after it come '|'-separated entries of the form
    /// 'xxxyyykind@n#n#...' holding each cell's numbers.
    /// </summary>
    private void _Load(int index, string Name)
    {
        string str = "";
        if (LoadData.Load(ref str, Application.persistentDataPath, Name))
        {
            if (str != "")
            {
                string[] sections = str.Split('!');
                string[] tiles = sections[0].Split('|');
                for (int i = 0; i < tiles.Length; i++)
                {
                    var x = int.Parse(tiles[i].Substring(0,3));
                    var y = int.Parse(tiles[i].Substring(3,3));
                    // Tiles go through _CreategGrid, which also counts them against the panel
                    // limits.
                    _CreategGrid(index, x, y, tiles[i].Substring(6, 7));
                }
                if (sections.Length>1)
                {
                    string[] entries = sections[1].Split('|');
                    for (int i = 0; i < entries.Length; i++)
                    {
                        string[] entry = entries[i].Split('@');
                        string[] values = entry[1].Split('#');
                        GridAttribute g = new GridAttribute();
                        g.kindID = entry[0].Substring(6, 3);
                        for(int j = 0; j < values.Length; j++)
                        {
                            g.datas[j] = int.Parse(values[j]);
                        }
                        // Loaded numbers overwrite the default entry _CreategGrid just made for
                        // that cell.
                        gridAttributes[index][entry[0].Substring(0, 6)] = g;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Writes each layer to its own file, using the same names Start loads.
    /// </summary>
    public void Save()
    {
        _Save(levels[0], gridAttributes[0], "MapInfoDataOne");
        _Save(levels[1], gridAttributes[1], "MapInfoDataTwo");
    }

    /// <summary>
    /// Builds the string _Load parses: occupied cells in x-then-y order as coordinates plus full
    /// name, then '!', then each attribute key plus the kind of the object in that cell, '@', and
    /// its numbers joined by '#'.
    /// </summary>
    private void _Save(GameObject[,] grids, Dictionary<string, GridAttribute> gridDatas, string Name)
    {
        string str = "";
        for (int i = 0; i < 400; i++)
        {
            for (int j = 0; j < 400; j++)
            {
                if (grids[i, j] != null)
                {
                    string name = grids[i, j].name;
                    str += (i.ToString("000") + j.ToString("000") + name + "|");
                }
            }

        }
        // Attributes are written only when at least one tile exists; an empty layer saves an empty
        // string.
        if (str != "")
        {
            // Trims the trailing separator before the next section is added.
            str = str.Remove(str.Length - 1);
            str += "!";
            foreach (string key in gridDatas.Keys)
            {
                str += (key + grids[int.Parse(key.Substring(0, 3)), int.Parse(key.Substring(3,3))].name.Substring(0, 3) + "@");
                for(int j = 0; j < gridDatas[key].datas.Length; j++)
                {
                    str += (gridDatas[key].datas[j] + "#");
                }
                str = str.Remove(str.Length - 1);
                str += "|";
            }
            str = str.Remove(str.Length - 1);
        }
        LoadData.Save(str, Application.persistentDataPath, Name);
    }
}
