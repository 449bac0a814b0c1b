// The host's Paint scene (the level editor), built in code as the Unity scene holds it: the objects
// and fields that Drawing, UI_AttributePanel, UI_CreateLevel and SpriteSwitch look up; blank art.
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class PaintScene
{
    /// <summary>The physics layer of category 0's tiles; category i's is TileLayer + i, and a
    /// SpriteSwitch's phyMask holds its own category's only.</summary>
    const int TileLayer = 8;

    /// <summary>The pieces of each category (layer): 7-character names starting with their kind.</summary>
    static readonly string[][] Pieces =
    {
        new[] { "000Pool", "004Grav", "006Wind", "008Strt", "009Goal", "010Resp" },
        new[] { "100Wall", "104Fire", "107Mush", "111Gear" },
    };

    public static void Build()
    {
        var cam = new GameObject("Main Camera", typeof(Camera)) { tag = "MainCamera" };
        cam.transform.position = new Vector3(5, 5, -10);
        new GameObject("EventSystem", typeof(EventSystem));
        var background = Art("Background", null);
        var level = new GameObject("Level");
        var selected = Art("Selected", null);

        var editor = new GameObject("Editor");
        var drawing = editor.AddComponent<Drawing>();
        var panel = editor.AddComponent<UI_AttributePanel>();
        var create = editor.AddComponent<UI_CreateLevel>();
        editor.AddComponent<paintmaidian>();
        drawing.prefabParent = level.transform;
        drawing.selectedObj = selected;
        create.background = background;

        // Along the bottom: the tool buttons, then the create bar (save, categories, their pieces).
        var canvas = Ui("Canvas", null).transform;
        Host.UiRects.Add(new Rect(0, 0, Screen.Width, 160));
        foreach (var tool in new[] { "Create", "Delete", "View", "Test" })
            create.function.buttonList.Add(MakeButton(tool, canvas));
        var bar = Ui("CreateUI", canvas).transform;
        create.createParent = bar.gameObject;
        create.saveButton = MakeButton("Save", bar);
        create.createType = new UI_CreateLevel.CreateType[Pieces.Length];
        for (int i = 0; i < Pieces.Length; i++)
        {
            var list = Ui("Panel" + i, bar);
            create.createType[i] = new UI_CreateLevel.CreateType
            {
                typeButton = MakeButton("Layer" + i, bar),
                parentObj = list,
                content = Ui("Content" + i, list.transform).transform,
                objList = Array.ConvertAll(Pieces[i], name => TilePrefab(name, TileLayer + i)),
            };
        }

        // On the right: the attribute panel, its copy button and 15 rows of widgets (sibling index
        // picks the widget: field, toggle, rotate button, scale field, dropdown).
        var attributes = Ui("Attributes", canvas);
        panel.attribute_PanelObj = attributes;
        panel.panelName = Ui("Name", attributes.transform, typeof(Text)).GetComponent<Text>();
        panel.copyButton = MakeButton("Copy", attributes.transform);
        panel.attribute = new Text[15];
        for (int i = 0; i < panel.attribute.Length; i++)
        {
            var row = Ui("Row" + i, attributes.transform, typeof(Text)).transform;
            panel.attribute[i] = row.GetComponent<Text>();
            Ui("Field", row, typeof(Image), typeof(InputField));
            Ui("Toggle", row, typeof(Image), typeof(Toggle));
            MakeButton("Rotate", row);
            Ui("Scale", row, typeof(Image), typeof(InputField));
            Ui("Dropdown", row, typeof(Image), typeof(Dropdown));
        }

        // The Resources prefab of one piece's button: child 0 the Button, child 1 its marker.
        var item = Ui("Item_UI", null);
        Ui("Button", item.transform, typeof(Image), typeof(Button));
        Ui("Open", item.transform, typeof(Image));
        Engine.RegisterResource("Create_UI/Item_UI", Engine.MakePrefab(item));
    }

    static Sprite Sprite(string name)
    {
        var s = UnityEngine.Sprite.Create(new Texture2D(4, 4), new Rect(0, 0, 4, 4), new Vector2(0.5f, 0.5f));
        s.name = name;
        return s;
    }

    static GameObject Art(string name, Transform parent)
    {
        var g = new GameObject(name, typeof(SpriteRenderer));
        g.GetComponent<SpriteRenderer>().sprite = Sprite(name);
        g.transform.SetParent(parent, false);
        return g;
    }

    static GameObject Ui(string name, Transform parent, params Type[] types)
    {
        var g = new GameObject(name, typeof(RectTransform));
        foreach (var t in types) g.AddComponent(t);
        g.transform.SetParent(parent, false);
        return g;
    }

    /// <summary>A button: child 0 its label, child 1 the "Open" marker shown while it is chosen.</summary>
    static Button MakeButton(string name, Transform parent)
    {
        var b = Ui(name, parent, typeof(Image), typeof(Button));
        Ui("Text", b.transform, typeof(Text)).GetComponent<Text>().text = name;
        Ui("Open", b.transform, typeof(Image));
        return b.GetComponent<Button>();
    }

    /// <summary>A tile prefab: sprite, grid data and a cell-sized collider on its category's layer; the
    /// terrain (kind 100) also joins its sprites with its neighbours' (two decoration children).</summary>
    static GameObject TilePrefab(string name, int layer)
    {
        var g = Art(name, null);
        g.layer = layer;
        g.AddComponent<PolygonCollider2D>().points = new[] { new Vector2(-0.32f, -0.32f), new Vector2(-0.32f, 0.32f), new Vector2(0.32f, 0.32f), new Vector2(0.32f, -0.32f) };
        g.AddComponent<GridData_Obj>();
        if (name.StartsWith("100"))
        {
            var sw = g.AddComponent<SpriteSwitch>();
            sw.phyMask = 1 << layer;
            sw.sprites = new SpriteSwitch.Sprites[2];
            for (int axis = 0; axis < 2; axis++)
            {
                sw.sprites[axis] = new SpriteSwitch.Sprites { sprites = new Sprite[4] };
                for (int k = 0; k < 4; k++) sw.sprites[axis].sprites[k] = Sprite(name + (axis == 0 ? "-h" : "-v") + k);
                Art("Decoration" + axis, g.transform).SetActive(false);
            }
            sw.decorateSprites = new[] { Sprite(name + "-deco0"), Sprite(name + "-deco1") };
        }
        return Engine.MakePrefab(g);
    }
}
