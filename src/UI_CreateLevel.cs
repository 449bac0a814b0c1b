/*
 * Builds the level-editor toolbar and routes its clicks into Drawing.instance. Init wires the save
 * button, one tab per CreateType with piece buttons instantiated from a Resources prefab, and the
 * tool buttons. Selecting a piece sets Drawing's nameID, highlights it and switches the tool to
 * Create. Switching a layer tab selects that layer's piece 0 but keeps the current tool.
 * FunctionState stores the tool, and Test hides the editor UI and background and calls
 * GameInitialize.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class UI_CreateLevel : MonoBehaviour
{
    public GameObject obj;

    public GameObject createParent;
    public GameObject background;

    public Button saveButton;

    public Function function;

    public CreateType[] createType;

    [System.Serializable]
    public class Function
    {
        public List<Button> buttonList;
        [System.NonSerialized]
        public List<GameObject> buttonOpenList = new List<GameObject>();
    }

    [System.Serializable]
    public class CreateType
    {
        public Button typeButton;
        [System.NonSerialized]
        public GameObject typeButtonOpen;

        public GameObject parentObj;

        public Transform content;
        public GameObject[] objList;
        [System.NonSerialized]
        public List<Button> buttonList = new List<Button>();
        [System.NonSerialized]
        public List<GameObject> buttonOpenList = new List<GameObject>();
    }

    public void Init()
    {
        saveButton.onClick.AddListener(() => { Drawing.instance.Save(); });

        for(int i=0; i < createType.Length; i++)
        {
            // Copy the loop index so each lambda keeps its own value, since capturing i would
            // leave every tab seeing createType.Length.
            int layerId = i;
            createType[i].typeButton.onClick.AddListener(() => { CreateState(layerId); });
            createType[i].typeButtonOpen = createType[i].typeButton.transform.Find("Open").gameObject;


            for (int j = 0; j < createType[i].objList.Length; j++)
            {
                // Prefabs are appended layer by layer, so a piece's position in prefabList is
                // offset by the piece counts of earlier layers.
                Drawing.instance.prefabList.Add(createType[i].objList[j]);
                // The item prefab's first child holds the Button, and that child's second sibling
                // is taken as the highlight marker below.
                createType[i].buttonList.Add(Instantiate((Resources.Load("Create_UI/Item_UI") as GameObject),
                    createType[i].content).transform.GetChild(0).GetComponent<Button>());
                createType[i].buttonList[j].image.sprite = createType[i].objList[j].GetComponent<SpriteRenderer>().sprite;
                // Names are two-digit piece indices, for example 7 becomes "07".
                createType[i].buttonList[j].name = j.ToString("00");
                int index = j;
                createType[i].buttonList[j].onClick.AddListener(() => { Select(layerId, index); });
                createType[i].buttonOpenList.Add(createType[i].buttonList[j].transform.parent.GetChild(1).gameObject);

                // Width is 110 per piece, so 5 pieces give 550 by 110; each pass sets the same
                // value.
                createType[i].content.GetComponent<RectTransform>().sizeDelta = new Vector2(110 * createType[i].objList.Length, 110);
            }
        }

        for(int i=0; i < function.buttonList.Count; i++)
        {
            int functionId = i;
            function.buttonList[i].onClick.AddListener(() => { FunctionState(functionId); });
            // Here the marker is the button's own second child, not a sibling as with piece
            // buttons.
            function.buttonOpenList.Add(function.buttonList[i].transform.GetChild(1).gameObject);
        }

        // Select here also switches the tool to Create, so the tool call after it decides the
        // starting tool. Every objList must be non-empty, because piece 0 is always selected.
        Select(0, 0);
        FunctionState((int)Drawing.Type.View);
        CreateState(0);
    }

    /// <summary>
    /// CreateState passes false so changing layer leaves the chosen tool unchanged.
    /// </summary>
    private void Select(int layer, int index, bool isFunction = true)
    {
        Drawing.instance.nameID = createType[layer].objList[index].name;
        CreateOpenShow(layer, index);
        if (isFunction) FunctionState((int)Drawing.Type.Create);
    }

    private void FunctionState(int index)
    {
        FunctionOpenShow(index);

        // The index is cast straight to Drawing.Type, so buttonList order must follow that enum's
        // values.
        Drawing.instance.type = (Drawing.Type)index;
        if(Drawing.instance.type == Drawing.Type.Test)
        {
            createParent.SetActive(false);
            Drawing.instance.GameInitialize();
            background.SetActive(false);
        }
        else
        {
            createParent.SetActive(true);
            background.SetActive(true);
        }
    }
    
    private void FunctionOpenShow(int index)
    {
        Drawing.instance.panel.PanelShow("-2", "", "");

        for(int i=0; i < function.buttonOpenList.Count; i++)
        {
            function.buttonOpenList[i].SetActive(false);
        }

        // The index must be within buttonOpenList, or the list indexer throws.
        function.buttonOpenList[index].SetActive(true);
    }
    
    private void CreateState(int id)
    {
        Drawing.instance.panel.PanelShow("-2", "", "");
        // The tab index doubles as a Create_Layer value, so createType order must match that enum.
        Drawing.instance.create_Layer = (Drawing.Create_Layer)id;
        Select(id, 0, false);
        for(int i=0; i < createType.Length; i++)
        {
            createType[i].typeButtonOpen.SetActive(false);
            createType[i].parentObj.SetActive(false);
        }

        createType[id].parentObj.SetActive(true);
        createType[id].typeButtonOpen.SetActive(true);
    }

    private void CreateOpenShow(int id, int index)
    {
        for(int i=0; i < createType[id].buttonOpenList.Count; i++)
        {
            createType[id].buttonOpenList[i].SetActive(false);
        }

        createType[id].buttonOpenList[index].SetActive(true);
    }

    int showLastLayer = -1;
    int showLastX = -1;
    int showLastY = -1;
}
