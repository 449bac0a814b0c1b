/*
 * Drives the level editor's property panel for one grid cell. PanelShow takes a kind ID, hides all
 * rows, turns on the rows and widgets that kind uses, and then PanelLoad copies the cell's saved
 * numbers from Drawing.instance.gridAttributes into those widgets. PanelSave writes the widgets
 * back to both that table and the cell's GridData_Obj, with row i of attribute mapping to
 * datas[i]. _layer, _x and _y remember the cell loaded last; rotate, scale, copy and closing with
 * "-1" save to that cell. Init must run before the panel is shown.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class UI_AttributePanel : MonoBehaviour
{
    /// <summary>
    /// 属性Panel
    /// </summary>
    public GameObject attribute_PanelObj;
    /// <summary>
    /// Panel名字
    /// </summary>
    public Text panelName;
    /// <summary>
    /// 按钮
    /// </summary>
    public Button copyButton;
    /// <summary>
    /// 每个属性
    /// </summary>
    public Text[] attribute;
    /// <summary>
    /// 暂存该属性的所有数据
    /// </summary>
    Dictionary<int, string> textTemp = new Dictionary<int, string>();
    /// <summary>
    /// 关卡内数量上限记录
    /// </summary>
    Dictionary<string, int> countMaxDictionary = new Dictionary<string, int>();
    /// <summary>
    /// 关卡内数量记录
    /// </summary>
    public Dictionary<string, int> countDictionary = new Dictionary<string, int> ();

    /// <summary>
    /// Set by PanelLoad; -1 means no cell, which makes PanelSave return early. The coordinates stay
    /// strings because gridAttributes is keyed by x + y, so x "3" and y "5" give the key "35".
    /// </summary>
    int _layer = -1;
    string _x = "-1";
    string _y = "-1";
    #region 修改UI属性有关
    /// <summary>
    /// Call this once only: Dictionary.Add throws on a key already present, so a second call fails
    /// at the first Add.
    /// </summary>
    public void Init()
    {
        // Kinds 008 and 009 are limited to one per level and kind 010 to five. IsCountMax reads
        // these limits.
        countMaxDictionary.Add("008", 1);
        countMaxDictionary.Add("009", 1);
        countMaxDictionary.Add("010", 5);

        countDictionary.Add("008", 0);
        countDictionary.Add("009", 0);
        countDictionary.Add("010", 0);

        // Row labels, looked up by these keys in PanelShow and PublicAttribute. 5012 and 5013
        // label the rotate and scale rows.
        textTemp.Add(5000, "自动移动");
        textTemp.Add(5001, "方向");
        textTemp.Add(5002, "移动格数");
        textTemp.Add(5003, "移动速度");
        textTemp.Add(5004, "自动旋转");
        textTemp.Add(5005, "旋转方向");
        textTemp.Add(5006, "旋转速度");
        textTemp.Add(5007, "溺水时间");
        textTemp.Add(5012, "旋转");
        textTemp.Add(5013, "缩放");
        textTemp.Add(5018, "关联ID");
        textTemp.Add(5008, "反重力");
        textTemp.Add(5009, "重力值");
        textTemp.Add(5010, "跳跃次数");
        textTemp.Add(5011, "风力值");
        textTemp.Add(5014, "燃烧时间");
        textTemp.Add(5015, "冰冻时间");
        textTemp.Add(5016, "电击时间");
        textTemp.Add(5017, "弹力值");
        textTemp.Add(5019, "数量");


        // Every row gets the rotate and scale listeners, so every row needs Rotate and Scale
        // children. Both listeners act on the cell loaded last, whichever row was used.
        for (int i=0; i< attribute.Length; i++)
        {
            //5012
            attribute[i].transform.Find("Rotate").GetComponent<Button>().onClick.AddListener(delegate ()
            {
                _Ratate();
            });
            //5013
            attribute[i].transform.Find("Scale").GetComponent<InputField>().onEndEdit.AddListener(_Scale);
        }
        copyButton.onClick.AddListener(delegate() {
            Copy();
        });
        // The panel starts hidden until PanelShow opens it.
        attribute_PanelObj.SetActive(false);
    }
    public void Copy()
    {
        // PanelSave runs after Drawing.instance._Copy and writes the panel's values to the cell
        // loaded last.
        Drawing.instance._Copy();
        PanelSave(_layer, _x, _y);
    }
    public void _Ratate(int num=-1)
    {
        // Works on the cell loaded last, fetched from Drawing.instance.levels by layer and the
        // parsed x and y.
        Transform tran = Drawing.instance.levels[_layer][int.Parse(_x), int.Parse(_y)].transform;
        // -1 turns the object a quarter turn clockwise from its current angle; any other value
        // sets that absolute z angle. Starting from 0, one click gives -90, which localEulerAngles
        // later reads as 270.
        if (num == -1)
            tran.rotation = Quaternion.Euler(0, 0, tran.localEulerAngles.z - 90);
        else
            tran.rotation = Quaternion.Euler(0, 0, num);
        PanelSave(_layer, _x, _y);
    }
    public void _Scale(string str)
    {
        // int.Parse throws on text that is not an integer.
        int num = int.Parse(str);
        Transform tran = Drawing.instance.levels[_layer][int.Parse(_x), int.Parse(_y)].transform;
        // 0 becomes 1, and the scale is uniform: for example, "2" doubles the size on every axis.
        if (num == 0) num = 1; tran.localScale = Vector3.one * num;
        PanelSave(_layer, _x, _y);
    }
    //获得是否开启特定数量限制（目前有终点、起点数量限制）
    public bool IsCountMax( string kindID)
    {
        // Kinds without a limit always pass.
        if (!countDictionary.ContainsKey(kindID)) return false;
        // At the limit the call refuses without counting. Below the limit the call counts the new
        // piece itself, so a check is also a reservation. For 010, the sixth successful check
        // returns true. Nothing in this class lowers the counts.
        if (countDictionary[kindID] >= countMaxDictionary[kindID]) return true;
        else
        {
            countDictionary[kindID]++; return false;
        }
    }
    /// <summary>
    /// 将UI面板的物体属性保存进行相应的格子中
    /// </summary>
    /// <param name="layer">层数</param>
    /// <param name="x">X</param>
    /// <param name="y">Y</param>
    public void PanelSave(int layer, string x, string y)
    {
        // Checks the stored _layer, not the argument, so after PanelShow("-2") nothing is saved
        // until the next PanelLoad.
        if (_layer == -1) return;
        for (int i=0; i<attribute.Length; i++)
        {
            // Only the first active child of a row is used, because of the break below. Rows that
            // PanelShow left with no active child are skipped, so the datas entries of unused rows
            // keep their values.
            for (int j=0; j< attribute[i].transform.childCount; j++)
            {
                GridData_Obj _gridData = Drawing.instance.levels[layer][int.Parse(x), int.Parse(y)].GetComponent<GridData_Obj>();
                if (attribute[i].transform.GetChild(j).gameObject.activeSelf)
                {
                    GameObject widget = attribute[i].transform.GetChild(j).gameObject;
                    // The child's position decides how it is read: children 0 and 3 are input
                    // fields, 1 is a toggle, 4 is a dropdown, and 2 is the rotate button, whose
                    // value comes from the cell's own angle.
                    switch (j)
                    {
                        case 0:
                            // Both copies get the same value. Negative entries are stored as
                            // positive, so "-3" becomes 3.
                            Drawing.instance.gridAttributes[layer][x + y].datas[i] = Mathf.Abs(int.Parse(widget.GetComponent<InputField>().text));
                            _gridData.datas[i] = Mathf.Abs(int.Parse(widget.GetComponent<InputField>().text));
                            break;
                        case 1:
                            // Stored inverted: on saves 0 and off saves 1. PanelLoad reverses
                            // this.
                            Drawing.instance.gridAttributes[layer][x + y].datas[i] = widget.GetComponent<Toggle>().isOn ? 0 : 1;
                            _gridData.datas[i] = widget.GetComponent<Toggle>().isOn ? 0 : 1;
                            break;
                        case 2:
                            // Saved as the truncated z angle in the range 0 to 360, for example
                            // 270 after one rotate click from 0.
                            Drawing.instance.gridAttributes[layer][x + y].datas[i] = (int)Drawing.instance.levels[layer][int.Parse(x), int.Parse(y)].transform.localEulerAngles.z;
                            _gridData.datas[i] = (int)Drawing.instance.levels[layer][int.Parse(x), int.Parse(y)].transform.localEulerAngles.z;
                            break;
                        case 3:
                            Drawing.instance.gridAttributes[layer][x + y].datas[i] = Mathf.Abs(int.Parse(widget.GetComponent<InputField>().text));
                            _gridData.datas[i] = Mathf.Abs(int.Parse(widget.GetComponent<InputField>().text));
                            break;
                        case 4:
                            // Saves the option's position, for example 2 for the third option.
                            Drawing.instance.gridAttributes[layer][x + y].datas[i] = widget.GetComponent<Dropdown>().value;
                            _gridData.datas[i] = widget.GetComponent<Dropdown>().value;
                            break;
                    }
                break;
                }
            }
        }
    }
    /// <summary>
    /// 将格子内的物体属性加载到UI面板
    /// </summary>
    /// <param name="layer">层数</param>
    /// <param name="x">X</param>
    /// <param name="y">Y</param>
    public void PanelLoad(int layer,string x,string y)
    {
        // The layer comes from PanelShow as the first digit of the kind ID, so "104" gives layer
        // 1.
        if (layer == -1) return;
        // Stores the cell before filling the widgets, so later saves go to this cell.
        _layer = layer;
        _x = x;
        _y = y;
        for (int i = 0; i < attribute.Length; i++)
        {
            for (int j = 0; j < attribute[i].transform.childCount; j++)
            {
                if (attribute[i].transform.GetChild(j).gameObject.activeSelf)
                {
                    GameObject widget = attribute[i].transform.GetChild(j).gameObject;
                    switch (j)
                    {
                        case 0:
                            widget.GetComponent<InputField>().text = Drawing.instance.gridAttributes[layer][x + y].datas[i].ToString();
                            break;
                        case 1:
                            // A stored 0 turns the toggle on. When the toggle's value changes, it
                            // raises onValueChanged, so the listeners PublicAttribute just
                            // attached update the interactable state of the dependent rows.
                            widget.GetComponent<Toggle>().isOn = Drawing.instance.gridAttributes[layer][x + y].datas[i] != 0 ? false : true; ;
                            break;
                        case 2:
                            // No widget is involved here: the saved angle is applied directly to
                            // the cell's object.
                            Drawing.instance.levels[layer][int.Parse(x), int.Parse(y)].transform.eulerAngles = new Vector3(0, 0, Drawing.instance.gridAttributes[layer][x + y].datas[i] );
                            break;
                        case 3:
                            widget.GetComponent<InputField>().text = Drawing.instance.gridAttributes[layer][x + y].datas[i].ToString();
                            break;
                        case 4:
                            widget.GetComponent<Dropdown>().value = Drawing.instance.gridAttributes[layer][x + y].datas[i];
                            break;

                    }
                    break;
                }
            }
        }
    }
    #endregion

    #region 修改单个UI属性有关
    /// <summary>
    /// 输出带有一定规则的UI面板
    /// </summary>
    /// <param name="kindID">根据前三位ID情况确定输出规则（传-2，关闭面板。传-1，保存。传其他ID，加载ID对应属性）</param>
    /// <param name="x">当前输出面板属性格子X</param>
    /// <param name="y">当前输出面板属性格子Y</param>
    public void PanelShow(string kindID, string x = "", string y = "")
    {
        // "-2" closes the panel without saving and forgets the cell.
        if (kindID == "-2")
        {
            _layer = -1;
            Drawing.instance.selectedObj.SetActive(false);
            attribute_PanelObj.SetActive(false);
            return;
        }
        // "-1" saves to the cell loaded last and then closes; the x and y arguments are not used
        // on this path.
        if (kindID == "-1")
        {
            Drawing.instance.selectedObj.SetActive(false);
            PanelSave(_layer, _x, _y);
            attribute_PanelObj.SetActive(false);
            return;
        }
        // 每个属性隐藏
        for (int i=0; i< attribute.Length; i++)
        {
            // Clearing every row and child first leaves active only what this kind turns on, which
            // is what PanelSave and PanelLoad rely on.
            attribute[i].gameObject.SetActive(false);
            for (int j = 0; j < attribute[i].transform.childCount; j++)
            {
                attribute[i].transform.GetChild(j).gameObject.SetActive(false);
            }
        }
        // index counts rows as they are used, so a kind's own rows come first and PublicAttribute
        // takes the next seven.
        int index = 0;
        switch (kindID)
        {
            //危害区
            case "000":
                // Row 0 is the drowning time, and rows 1 to 7 are the shared movement and rotation
                // rows.
                panelName.text = "溺水区";
                //溺水时间
                attribute[index].text = textTemp[5007];
                attribute[index].gameObject.SetActive(true);
                attribute[index].transform.Find("Field").gameObject.SetActive(true);
                index++;
                PublicAttribute(index);
                break;
            case "001":
                // These kinds show only their name and keep every row hidden, so PanelSave changes
                // nothing for them.
                panelName.text = "长钩区";
                break;
            case "002":
                panelName.text = "禁钩区";
                break;
            case "003":
                panelName.text = "禁锤区";
                break;
            //效果区
            case "004":
                panelName.text = "重力区";
                //反重力
                attribute[index].text = textTemp[5008];
                attribute[index].gameObject.SetActive(true);
                attribute[index].transform.Find("Toggle").gameObject.SetActive(true);
                index++;
                //重力值
                attribute[index].text = textTemp[5009];
                attribute[index].gameObject.SetActive(true);
                attribute[index].transform.Find("Field").gameObject.SetActive(true);
                break;
            case "005":
                panelName.text = "跳跃区";
                //跳跃次数
                attribute[index].text = textTemp[5010];
                attribute[index].gameObject.SetActive(true);
                attribute[index].transform.Find("Field").gameObject.SetActive(true);
                break;
            case "006":
                panelName.text = "风力区";
                //风力
                attribute[index].text = textTemp[5011];
                attribute[index].gameObject.SetActive(true);
                attribute[index].transform.Find("Field").gameObject.SetActive(true);
                index++;
                //角度
                attribute[index].text = textTemp[5012];
                attribute[index].gameObject.SetActive(true);
                // The wind angle uses the rotate button, so its saved value is the cell's z angle.
                attribute[index].transform.Find("Rotate").gameObject.SetActive(true);
                break;
            //重生区
            case "007":
                panelName.text = "溺水恢复区";
                break;
            //固定区
            case "008":
                panelName.text = "起点";
                break;
            case "009":
                panelName.text = "终点";
                break;
            case "010":
                panelName.text = "复活点";
                // Row 0 is a link ID field, with no movement rows after it.
                attribute[index].text = textTemp[5018];
                attribute[index].gameObject.SetActive(true);
                attribute[index].transform.Find("Field").gameObject.SetActive(true);
                break;
            //地形区
            case "100":
                panelName.text = "地面墙";
                // Wall kinds have only the seven shared rows, starting at row 0.
                PublicAttribute(index);
                break;
            case "101":
                panelName.text = "可抓墙体";
                PublicAttribute(index);
                break;
            case "102":
                panelName.text = "穿透墙体";
                PublicAttribute(index);
                break;
            case "103":
                panelName.text = "单面墙体";
                PublicAttribute(index);
                break;
            //花区
            case "104":
                // Flower kinds put their own value in row 0, the scale in row 1 and the shared
                // rows from row 2, so datas[1] holds the typed scale.
                panelName.text = "火焰";
                //燃烧时间
                attribute[index].text = textTemp[5014];
                attribute[index].gameObject.SetActive(true);
                attribute[index].transform.Find("Field").gameObject.SetActive(true);
                index++;
                //缩放
                attribute[index].text = textTemp[5013];
                attribute[index].gameObject.SetActive(true);
                attribute[index].transform.Find("Scale").gameObject.SetActive(true);
                index++;
                PublicAttribute(index);
                break;
            case "105":
                panelName.text = "雪花";
                //冰冻时间
                attribute[index].text = textTemp[5015];
                attribute[index].gameObject.SetActive(true);
                attribute[index].transform.Find("Field").gameObject.SetActive(true);
                index++;
                //缩放
                attribute[index].text = textTemp[5013];
                attribute[index].gameObject.SetActive(true);
                attribute[index].transform.Find("Scale").gameObject.SetActive(true);
                index++;
                PublicAttribute(index);
                break;
            case "106":
                panelName.text = "电击花";
                //电击时间
                attribute[index].text = textTemp[5016];
                attribute[index].gameObject.SetActive(true);
                attribute[index].transform.Find("Field").gameObject.SetActive(true);
                index++;
                //缩放
                attribute[index].text = textTemp[5013];
                attribute[index].gameObject.SetActive(true);
                attribute[index].transform.Find("Scale").gameObject.SetActive(true);
                index++;
                PublicAttribute(index);
                break;
            case "107":
                // With three rows of its own, this kind's shared rows run from 3 to 9, so it needs
                // at least ten rows in attribute.
                panelName.text = "弹力蘑菇";
                //弹力值
                attribute[index].text = textTemp[5017];
                attribute[index].gameObject.SetActive(true);
                attribute[index].transform.Find("Field").gameObject.SetActive(true);
                index++;
                //缩放
                attribute[index].text = textTemp[5013];
                attribute[index].gameObject.SetActive(true);
                attribute[index].transform.Find("Scale").gameObject.SetActive(true);
                index++;
                //角度
                attribute[index].text = textTemp[5012];
                attribute[index].gameObject.SetActive(true);
                attribute[index].transform.Find("Rotate").gameObject.SetActive(true);
                index++;
                PublicAttribute(index);
                break;
            case "108":
                panelName.text = "仙人掌";
                //关联ID
                attribute[index].text = textTemp[5018];
                attribute[index].gameObject.SetActive(true);
                attribute[index].transform.Find("Field").gameObject.SetActive(true);
                index++;
                //缩放
                attribute[index].text = textTemp[5013];
                attribute[index].gameObject.SetActive(true);
                attribute[index].transform.Find("Scale").gameObject.SetActive(true);
                index++;
                PublicAttribute(index);
                break;
            //异空间
            case "109":
                // The two teleport kinds have only a link ID in row 0.
                panelName.text = "传送起点";
                //关联ID
                attribute[index].text = textTemp[5018];
                attribute[index].gameObject.SetActive(true);
                attribute[index].transform.Find("Field").gameObject.SetActive(true);
                break;
            case "110":
                panelName.text = "传送终点";
                //关联ID
                attribute[index].text = textTemp[5018];
                attribute[index].gameObject.SetActive(true);
                attribute[index].transform.Find("Field").gameObject.SetActive(true);
                break;
            //机关区
            case "111":
                // Row 0 holds a count, followed by the shared rows.
                panelName.text = "机关载体";
                //数量
                attribute[index].text = textTemp[5019];
                attribute[index].gameObject.SetActive(true);
                attribute[index].transform.Find("Field").gameObject.SetActive(true);
                index++;
                PublicAttribute(index);
                break;

        }
        // The panel opens before loading. An ID outside the switch still opens it, with all rows
        // hidden and panelName unchanged.
        attribute_PanelObj.SetActive(true);
        // The first character must be a digit or int.Parse throws; for example, "104" loads layer
        // 1.
        PanelLoad(int.Parse(kindID.Substring(0, 1)), x, y);
    }
    /// <summary>
    /// 这是自动移动及相关属性
    /// </summary>
    /// <param name="index">在属性序列(attribute)中的下标</param>
    public void PublicAttribute(int index)
    {
        // Lays out seven consecutive rows starting at index: move toggle, move direction, cell
        // count, move speed, rotate toggle, rotate direction and rotate speed. Toggle relies on
        // this order to find the rows after each toggle.
        attribute[index].text = textTemp[5000];
        attribute[index].gameObject.SetActive(true);
        attribute[index].transform.Find("Toggle").gameObject.SetActive(true);
        // The index is copied into a local so each listener keeps its own row; the listeners of an
        // earlier showing go first, so they do not pile up.
        int indexTemp = index;
        attribute[index].transform.Find("Toggle").GetComponent<Toggle>().onValueChanged.RemoveAllListeners();
        attribute[index].transform.Find("Toggle").GetComponent<Toggle>().onValueChanged.AddListener(delegate (bool isOn) {
            Toggle(isOn, indexTemp); });
        index++;
        attribute[index].text = textTemp[5001];
        attribute[index].gameObject.SetActive(true);
        attribute[index].transform.Find("Dropdown").gameObject.SetActive(true);
        Dropdown drop = attribute[index].transform.Find("Dropdown").GetComponent<Dropdown>();
        // The options are rebuilt on each showing, so the saved value is an option position: up 0,
        // down 1, left 2, right 3.
        drop.ClearOptions();
        drop.options.Add(new Dropdown.OptionData() { text = "上" });
        drop.options.Add(new Dropdown.OptionData() { text = "下" });
        drop.options.Add(new Dropdown.OptionData() { text = "左" });
        drop.options.Add(new Dropdown.OptionData() { text = "右" });
        index++;
        attribute[index].text = textTemp[5002];
        attribute[index].gameObject.SetActive(true);
        attribute[index].transform.Find("Field").gameObject.SetActive(true);
        index++;
        attribute[index].text = textTemp[5003];
        attribute[index].gameObject.SetActive(true);
        attribute[index].transform.Find("Field").gameObject.SetActive(true);
        index++;
        attribute[index].text = textTemp[5004];
        attribute[index].gameObject.SetActive(true);
        attribute[index].transform.Find("Toggle").gameObject.SetActive(true);
        int indexTempTwo = index;
        attribute[index].transform.Find("Toggle").GetComponent<Toggle>().onValueChanged.RemoveAllListeners();
        // false marks the rotation toggle, which controls only the two rows after it.
        attribute[index].transform.Find("Toggle").GetComponent<Toggle>().onValueChanged.AddListener(delegate (bool isOnTwo) {
            Toggle(isOnTwo, indexTempTwo,false);});
        index++;
        attribute[index].text = textTemp[5005];
        attribute[index].gameObject.SetActive(true);
        attribute[index].transform.Find("Dropdown").gameObject.SetActive(true);
        drop = attribute[index].transform.Find("Dropdown").GetComponent<Dropdown>();
        drop.ClearOptions();
        // Rotation direction: left is 0 and right is 1.
        drop.options.Add(new Dropdown.OptionData() { text = "左"});
        drop.options.Add(new Dropdown.OptionData() { text = "右" });
        index++;
        attribute[index].text = textTemp[5006];
        attribute[index].gameObject.SetActive(true);
        attribute[index].transform.Find("Field").gameObject.SetActive(true);
    }
    /// <summary>
    /// 自动移动开关 
    /// </summary>
    /// <param name="isOn">开关情况</param>
    /// <param name="index">自动移动属性下标</param>
    /// <param name="isMove">传入开关的类是 自动移动还是自动旋转</param>
    public void Toggle(bool isOn, int index,bool isMove = true )
    {
        // Turns the rows after a toggle row on or off for input: three rows for movement and two
        // for rotation. For example, with the shared rows starting at 1, the move toggle at row 1
        // affects rows 2 to 4, and the rotate toggle at row 5 affects rows 6 and 7.
        if (isOn)
        {
            if (isMove)
            {
                index++;
                // Selectable covers both Dropdown and InputField, so one call handles either
                // widget.
                attribute[index].transform.Find("Dropdown").GetComponent<Selectable>().interactable = true;
                index++;
                attribute[index].transform.Find("Field").GetComponent<Selectable>().interactable = true;
                index++;
                attribute[index].transform.Find("Field").GetComponent<Selectable>().interactable = true;
            }
            else
            {
                index++;
                attribute[index].transform.Find("Dropdown").GetComponent<Selectable>().interactable = true;
                index++;
                attribute[index].transform.Find("Field").GetComponent<Selectable>().interactable = true;
            }
        }
        else
        {
            if (isMove)
            {
                // Disabled rows are only made non-interactable; PanelSave still reads and stores
                // their values.
                index++;
                attribute[index].transform.Find("Dropdown").GetComponent<Selectable>().interactable = false;
                index++;
                attribute[index].transform.Find("Field").GetComponent<Selectable>().interactable = false;
                index++;
                attribute[index].transform.Find("Field").GetComponent<Selectable>().interactable = false;
            }
            else
            { 
                index++;
                attribute[index].transform.Find("Dropdown").GetComponent<Selectable>().interactable = false;
                index++;
                attribute[index].transform.Find("Field").GetComponent<Selectable>().interactable = false;
            }
        }
    }
    #endregion
}
