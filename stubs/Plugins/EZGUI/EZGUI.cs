// Stand-in for EZGUI, the UI plugin the game keeps in Assets/Plugins (not the real plugin): controls keep their state
// (text, colour, value, state, shown or hidden, panels brought in or dismissed, scroll-list items), and a press, made by
// a test or the Player, calls the stored delegates and the method to invoke; a finger put down, dragged or lifted on a
// control calls its input delegates. Nothing is drawn.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public interface IUIObject
{
    GameObject gameObject { get; }
    Transform transform { get; }
    object Data { get; set; }
}

public interface IKeyFocusable { }

/// <summary>A finger's event on a control: put down, lifted, or dragged by the delta given.</summary>
public struct POINTER_INFO
{
    public enum INPUT_EVENT { PRESS, RELEASE, DRAG }

    public INPUT_EVENT evt;
    public Vector3 inputDelta;
}

public class EZDragDropParams { }

public class EZTransition
{
    public delegate void OnTransitionEndDelegate(EZTransition transition);

    OnTransitionEndDelegate ended;

    public void AddTransitionEndDelegate(OnTransitionEndDelegate del) { ended += del; }

    internal void Run() { ended?.Invoke(this); }
}

/// <summary>The base of every EZGUI sprite: a colour, shown or hidden.</summary>
public class SpriteRoot : MonoBehaviour
{
    public Color color = Color.white;

    public bool IsHidden { get; private set; }

    public Color Color { get { return color; } set { color = value; } }

    public void SetColor(Color c) { color = c; }

    public virtual void Hide(bool tf) { IsHidden = tf; }
}

/// <summary>A control: pressed by a test or the Player, it calls its delegates, then its method to invoke.</summary>
public class UIControl : SpriteRoot, IUIObject
{
    EZValueChangedDelegate changed;
    EZInputDelegate input;
    public MonoBehaviour scriptWithMethodToInvoke;
    public string methodToInvoke = "";
    public float delay;
    public string text = "";

    public object Data { get; set; }

    public int StateNum { get; protected set; }

    public void SetState(int s) { StateNum = s; }

    public string Text { get { return text; } set { text = value; } }

    public void SetValueChangedDelegate(EZValueChangedDelegate del) { changed = del; }

    public void AddValueChangedDelegate(EZValueChangedDelegate del) { changed += del; }

    public void RemoveValueChangedDelegate(EZValueChangedDelegate del) { changed -= del; }

    public void AddInputDelegate(EZInputDelegate del) { input += del; }

    public void RemoveInputDelegate(EZInputDelegate del) { input -= del; }

    /// <summary>A finger on the control, made by a test or the Player: put down, lifted, or dragged by the delta given.
    /// It calls the input delegates; a tap is Press.</summary>
    public void Touch(POINTER_INFO.INPUT_EVENT evt, Vector3 delta = default)
    {
        var ptr = new POINTER_INFO { evt = evt, inputDelta = delta };
        input?.Invoke(ref ptr);
    }

    public virtual void Press()
    {
        changed?.Invoke(this);
        if (scriptWithMethodToInvoke != null && !string.IsNullOrEmpty(methodToInvoke)) scriptWithMethodToInvoke.Invoke(methodToInvoke, delay);
    }
}

public class UIButton : UIControl
{
    public enum CONTROL_STATE { NORMAL, OVER, ACTIVE, DISABLED }

    public CONTROL_STATE controlState;

    public void SetControlState(CONTROL_STATE s) { controlState = s; }

    public override void Press()
    {
        if (controlState != CONTROL_STATE.DISABLED) base.Press();
    }
}

/// <summary>A button of several states; a press steps to the next.</summary>
public class UIStateToggleBtn : UIControl
{
    public string[] states = { "On", "Off" };

    public override void Press()
    {
        StateNum = (StateNum + 1) % Mathf.Max(1, states.Length);
        base.Press();
    }
}

/// <summary>A radio button: set on, it sets off the radio buttons of its group under the same parent.</summary>
public class UIRadioBtn : UIControl
{
    public int radioGroup;
    bool on;

    public bool Value
    {
        get { return on; }
        set
        {
            on = value;
            if (value && transform.parent != null)
                foreach (Transform sibling in transform.parent)
                    if (sibling != transform && sibling.GetComponent<UIRadioBtn>() is UIRadioBtn other && other.radioGroup == radioGroup) other.on = false;
        }
    }

    public override void Press()
    {
        Value = true;
        base.Press();
    }
}

/// <summary>A slider: the game sets its value; a player's move sets it and presses, which calls its delegates.</summary>
public class UISlider : UIControl
{
    public float Value;
}

public class UIProgressBar : UIControl
{
}

public class SpriteText : SpriteRoot
{
    public string text = "";

    public string Text { get { return text; } set { text = value; } }

    /// <summary>Shows the whole text again when it was clipped.</summary>
    public void Unclip() { }
}

/// <summary>A panel brought in or dismissed; each runs its transition's end delegates.</summary>
public class UIPanelBase : MonoBehaviour
{
    readonly Dictionary<string, EZTransition> transitions = new Dictionary<string, EZTransition>();

    public bool IsShowing { get; private set; }

    public EZTransition GetTransition(string transName)
    {
        if (!transitions.TryGetValue(transName, out EZTransition t)) transitions[transName] = t = new EZTransition();
        return t;
    }

    public void BringIn()
    {
        IsShowing = true;
        GetTransition("Bring In Forward").Run();
    }

    public void Dismiss()
    {
        IsShowing = false;
        GetTransition("Dismiss Forward").Run();
    }
}

public class UIPanel : UIPanelBase { }

public class UIBistateInteractivePanel : UIPanelBase { }

/// <summary>Brings in one of its child panels by name, dismissing the one showing.</summary>
public class UIPanelManager : MonoBehaviour
{
    public UIPanelBase CurrentPanel { get; private set; }

    public void BringIn(string panelName)
    {
        Transform child = transform.Find(panelName);
        UIPanelBase panel = child != null ? child.GetComponent<UIPanelBase>() : null;
        if (panel == null)
        {
            Debug.LogWarning("No panel named " + panelName + " under " + name);
            return;
        }
        if (CurrentPanel != null && CurrentPanel != panel) CurrentPanel.Dismiss();
        CurrentPanel = panel;
        panel.BringIn();
    }
}

/// <summary>The UI's input: it takes the touches (numTouches at most) unless blocked.</summary>
public class UIManager : MonoBehaviour
{
    public int numTouches = 2;
    public bool blockInput;
    public float dragThreshold = 8f;

    /// <summary>True when a touch or the mouse is on a shown control's collider.</summary>
    public bool DidAnyPointerHitUI()
    {
        if (blockInput) return false;
        var points = Input.touches.Select(t => (Vector3)t.position).ToList();
        if (Input.GetMouseButton(0)) points.Add(Input.mousePosition);
        Camera cam = Camera.main;
        if (cam == null) return false;
        foreach (Vector3 p in points.Take(numTouches))
            if (Physics.Raycast(cam.ScreenPointToRay(p), out RaycastHit hit) && hit.collider.GetComponent<UIControl>() is UIControl c && !c.IsHidden) return true;
        return false;
    }
}

public class UIListItem : UIButton
{
    public int Index;
}

public class UIListButton : UIListItem { }

/// <summary>A list of items made from a prefab that holds a list item; the items stand under its "Mover" child.</summary>
public class UIScrollList : MonoBehaviour
{
    readonly List<UIListItem> items = new List<UIListItem>();
    public bool positionItemsImmediately = true;
    public Vector2 viewableArea;
    public int ScrolledTo { get; private set; }

    public int Count { get { return items.Count; } }

    public IUIObject CreateItem(GameObject prefab) { return CreateItem(prefab, null); }

    public IUIObject CreateItem(GameObject prefab, string text)
    {
        var go = (GameObject)Instantiate(prefab);
        Transform mover = transform.Find("Mover");
        if (mover == null) (mover = new GameObject("Mover").transform).SetParent(transform, false);
        go.transform.parent = mover;
        go.transform.localPosition = Vector3.zero;
        UIListItem item = go.GetComponent<UIListItem>();
        if (item == null)
        {
            Debug.LogError("The prefab " + prefab.name + " holds no list item.");
            Destroy(go);
            return null;
        }
        if (text != null) item.Text = text;
        item.Index = items.Count;
        items.Add(item);
        return item;
    }

    public IUIObject GetItem(int index) { return index >= 0 && index < items.Count ? items[index] : null; }

    public void ClearList(bool destroy)
    {
        foreach (UIListItem item in items) if (destroy && item) Destroy(item.gameObject);
        items.Clear();
    }

    public void RepositionItems()
    {
        for (int i = 0; i < items.Count; i++) items[i].Index = i;
    }

    public void ScrollToItem(IUIObject item, float scrollTime) { ScrolledTo = items.IndexOf(item as UIListItem); }

    public void UpdateCamera() { }
}
