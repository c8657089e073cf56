// Stand-in for the EZ GUI controls (not EZ GUI itself): each keeps its state, and what it would
// draw is printed as a line "object: text".
using System;
using System.Collections.Generic;
using UnityEngine;

public class SpriteText : MonoBehaviour
{
    private string text_;

    public string Text
    {
        get { return text_; }
        set
        {
            text_ = value;
            Console.WriteLine(name + ": " + value);
        }
    }
}

public class UIButton : MonoBehaviour
{
}

public class UIPanel : MonoBehaviour
{
}

public class UISlider : MonoBehaviour
{
    public float Value { get; set; }
}

public class UIStateToggleBtn : MonoBehaviour
{
    public string StateName { get; private set; }

    public void SetToggleState(string stateName)
    {
        StateName = stateName;
    }
}

public class UIListItem : MonoBehaviour
{
    public string Text;
}

public class UIScrollList : MonoBehaviour
{
    private readonly List<UIListItem> items_ = new List<UIListItem>();

    public UIListItem CreateItem(GameObject prefab, string text)
    {
        return new UIListItem { name = prefab.name, Text = text };
    }

    public void AddItem(UIListItem item)
    {
        items_.Add(item);
        Console.WriteLine(name + ": " + item.Text);
    }

    public void ClearList(bool destroy)
    {
        items_.Clear();
    }
}
