/*
 * Keeps one persistent inventory across level loads: a list of resource ids, mirrored by element
 * objects loaded from Resources and laid out in a row under a child "Mover" object. Ids enter
 * through AddToInventory or a semicolon-separated save string, leave through the remove methods,
 * and GetResourceString writes them back in the same format. Showing and hiding run as coroutines
 * that start a panel transition and then poll inventoryVisible before calling the caller's action;
 * only the transition callbacks change that flag. Other members query elements and selection, set
 * layers and animate an object into the hint panel.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[AddComponentMenu("H2/Inventory")]
public class H2Inventory : MonoBehaviour {

    /// <summary>
    /// Makes LoadInventoryFromSaveString run once per instance; ReloadInventoryFromSaveString sets
    /// it but never checks it.
    /// </summary>
    bool inventoryLoaded = false;
    /// <summary>
    /// Parent of every element; GetElements searches the whole hierarchy under this object, so an
    /// element counts once it is parented here.
    /// </summary>
    private GameObject _mover;

    public int tag;
    public GameObject[] viewObjects;
    public float spaceBetweenElements = 10.0f;

    /// <summary>
    /// Ids in insertion order, duplicates allowed. Kept apart from the element objects, so an id
    /// whose resource fails to load during a save-string load stays listed with no element.
    /// </summary>
    private List<string> resourceIds = new List<string>();

    /// <summary>
    /// Set only by the show and hide transition delegates, not when a transition starts.
    /// </summary>
    [HideInInspector]
    public bool inventoryVisible = false;

    [HideInInspector]
    public GameMode oldGameMode;
    [HideInInspector]
    public string lastLevel;
    [HideInInspector]
    public string currentLevel;
    /// <summary>
    /// H2HintPanel reads this before opening; ShowInvent sets it.
    /// </summary>
    [HideInInspector]
    public bool hintsAllowed = true;

	// Use this for initialization
    public void Awake() {
        Initialize();
    }

    public void Initialize() {
        resourceIds = new List<string>();
        // The new copy counts itself, so exactly two found means an earlier inventory already
        // exists; this one destroys itself and returns before marking anything persistent.
        if (FindObjectsOfType(typeof(H2Inventory)).Length == 2) {
            Destroy(gameObject);
            return;
        }
        DontDestroyOnLoad(gameObject);

        // The mover starts 320 units left of the inventory, and element x positions are measured
        // from it.
        _mover = new GameObject("Mover");
        _mover.transform.parent = this.gameObject.transform;
        _mover.transform.localPosition = new Vector3(-320.0f, 0.0f, 0.0f);
        DontDestroyOnLoad(_mover);

        for (int i = 0; i < viewObjects.Length; i++) {
            DontDestroyOnLoad(viewObjects[i]);
        }

        HideView();
        lastLevel = Application.loadedLevelName;
        currentLevel = Application.loadedLevelName;
    }

    /// <summary>
    /// Unity calls this after each level load; it shifts the level names and clears any selection
    /// carried over.
    /// </summary>
    public void OnLevelWasLoaded(int lvl) {
        lastLevel = currentLevel;
        currentLevel = Application.loadedLevelName;
        DeselectAll();
    }

    /// <summary>
    /// Searches the scene on every access rather than caching, and gives null when no inventory
    /// exists.
    /// </summary>
    public static H2Inventory Instance {
        get {
            return FindObjectOfType(typeof(H2Inventory)) as H2Inventory;
        }
    }

    /// <summary>
    /// Writes each id followed by a semicolon, e.g. ids key and lamp give "key;lamp;", which
    /// ParseSaveString reads back; an empty list gives an empty string.
    /// </summary>
    public string GetResourceString() {
        string resStr = string.Empty;
        foreach (string res in resourceIds) {
            resStr += res + ";";
        }
        return resStr;
    }

    /// <summary>
    /// Only the first call on an instance does anything; later calls return without touching items,
    /// so replacing a loaded inventory needs ReloadInventoryFromSaveString.
    /// </summary>
    public void LoadInventoryFromSaveString(string saveString) {
        if(!inventoryLoaded) {
            inventoryLoaded = true;
            resourceIds = new List<string>();

            // RemoveAllItems uses DestroyImmediate, so the old elements are gone before
            // GetNextElementXPosition sums widths below.
            RemoveAllItems();
            ParseSaveString(saveString);

            foreach (string resourceId in resourceIds) {
                H2InventoryElement resource = Resources.Load(resourceId, typeof(H2InventoryElement)) as H2InventoryElement;
                if (resource) {
                    H2InventoryElement element = Instantiate(resource) as H2InventoryElement;
                    if (element) {
                        // Parenting before positioning makes the new element count toward its own
                        // x position, matching the layout RearrangeElements produces.
                        element.transform.parent = _mover.transform;
                        element.transform.localPosition = new Vector3(GetNextElementXPosition(), 0.0f, -2.0f);
                        element.resourceId = resourceId;
                    }
                }
            }
        }
    }

    public void ReloadInventoryFromSaveString(string saveString) {
        inventoryLoaded = true;
        resourceIds = new List<string>();

        RemoveAllItems();
        ParseSaveString(saveString);

        // Rebuilds the mover if it was destroyed, here 300 units left rather than the 320 used in
        // Initialize.
        if (!_mover) {
            _mover = new GameObject("Mover");
            _mover.transform.parent = this.gameObject.transform;
            _mover.transform.localPosition = new Vector3(-300.0f, 0.0f, 0.0f);
            DontDestroyOnLoad(_mover);
        }

        for (int i = 0; i < viewObjects.Length; i++) {
            DontDestroyOnLoad(viewObjects[i]);
        }
        
        foreach (string resourceId in resourceIds) {
            H2InventoryElement resource = Resources.Load(resourceId, typeof(H2InventoryElement)) as H2InventoryElement;
            if (resource) {
                H2InventoryElement element = Instantiate(resource) as H2InventoryElement;
                if (element) {
                    element.transform.parent = _mover.transform;
                    element.transform.localPosition = new Vector3(GetNextElementXPosition(), 0.0f, -2.0f);
                    element.resourceId = resourceId;
                }
            }
        }
    }

    /// <summary>
    /// Appends to resourceIds, so callers reset the list first. Empty parts are dropped and the
    /// rest trimmed, e.g. " a; b;;c" gives a, b and c.
    /// </summary>
    private void ParseSaveString(string saveStr) {
        string[] resources = saveStr.Split(new char[] { ';' }, System.StringSplitOptions.RemoveEmptyEntries);
        foreach (string id in resources) {
            resourceIds.Add(id.Trim());
        }
    }

    /// <summary>
    /// The id is recorded only when its resource loads and instantiates; an unknown id changes
    /// nothing.
    /// </summary>
    public void AddToInventory(string resourceId) {
        if (resourceIds == null) {
            resourceIds = new List<string>();
        }
        H2InventoryElement resource = Resources.Load(resourceId, typeof(H2InventoryElement)) as H2InventoryElement;
        if (resource) {
            H2InventoryElement element = Instantiate(resource) as H2InventoryElement;
            if (element) {
                element.resourceId = resourceId;
                resourceIds.Add(element.resourceId.Trim());

                element.transform.parent = _mover.transform;
                element.transform.localPosition = new Vector3(GetNextElementXPosition(), 0.0f, -2.0f);

                // The element is made persistent across level loads and takes the inventory's
                // layer.
                DontDestroyOnLoad(element.gameObject);
                element.gameObject.layer = Instance.gameObject.layer;
            }
        }
    }

    /// <summary>
    /// Matches on the trimmed id and removes every element and every list entry carrying it, unlike
    /// RemoveSelected, which drops one entry.
    /// </summary>
    public void RemoveInventoryElement(string resourceId) {
        if (resourceIds.Contains(resourceId.Trim())) {
            H2InventoryElement[] elements = GetElements();

            for (int i = 0; i < elements.Length; i++) {
                if (elements[i].resourceId == resourceId.Trim()) {
                    Destroy(elements[i].gameObject);
                }
            }
            resourceIds.RemoveAll(id => id == resourceId.Trim());
            // The layout is redone after a delay because Destroy takes effect only at the end of
            // the frame, so the removed elements would still be counted now.
            StartCoroutine(RearrangeElements());
        }
    }

    /// <summary>
    /// Sums width plus spacing over all elements, including one just parented. Example: an element
    /// of width 40 and a new one of width 60 with spacing 10 give 50 + 70 = 120. With no mover it
    /// returns 0.
    /// </summary>
    private float GetNextElementXPosition() {
        if (!_mover) {
            return 0.0f;
        }
        float width = 0.0f;
        H2InventoryElement[] elements = GetElements();
        for (int i = 0; i < elements.Length; i++) {
            width += elements[i].GetComponent<SpriteBase>().width + spaceBetweenElements;
        }
        return width;
    }

    /// <summary>
    /// GetComponentsInChildren skips inactive objects by default, so inactive elements take no
    /// place in the layout and are not found by lookups.
    /// </summary>
    private H2InventoryElement[] GetElements() {
        return GetComponentsInChildren<H2InventoryElement>();
    }

    private void ShowView() {
        for (int i = 0; i < viewObjects.Length; i++) {
            viewObjects[i].SetActiveRecursively(true);
        }
        if (_mover) {
            _mover.SetActiveRecursively(true);
        }
    }

    private void HideView() {
    }

    /// <summary>
    /// Does nothing when already visible. Otherwise it activates the view objects and waits one
    /// frame. It then registers the callback that marks the inventory visible and starts the
    /// forward transition.
    /// </summary>
    public IEnumerator ShowInventory() {
        if (inventoryVisible) {
            yield break;
        }

        ShowView();
        yield return null;

        GetComponent<UIPanel>().SetTempTransitionDelegate(
            (UIPanelBase panel, EZTransition trans) => {
                inventoryVisible = true;
            }
        );

        GetComponent<UIPanel>().StartTransition("Bring In Forward");
    }

    /// <summary>
    /// Static entry point that runs on whichever inventory Instance finds.
    /// </summary>
    public static void Show(float delay, H2Action actionWhenVisible = null) {
        Instance.ShowInv(delay, actionWhenVisible);
    }

    public void ShowInv(float delay = 0.01f, H2Action actionWhenVisible = null) {
        StartCoroutine(ShowInventory(delay, actionWhenVisible));
    }

    /// <summary>
    /// hintsAllowed is set right away, not when the inventory finishes showing.
    /// </summary>
    public void ShowInvent(float delay = 0.01f, H2Action actionWhenVisible = null, bool hints_allowed = true) {
        ShowInv(delay, actionWhenVisible);
        hintsAllowed = hints_allowed;
    }

    /// <summary>
    /// Checks visibility on Instance rather than on this object.
    /// </summary>
    public void ShowInventIfNot(float delay = 0.01f, H2Action actionWhenVisible = null, bool hints_allowed = true) {
        if (!Instance.inventoryVisible) {
            ShowInvent(delay, actionWhenVisible, hints_allowed);
        }
    }

    /// <summary>
    /// Hides with no follow-up action, and only when Instance reports itself visible.
    /// </summary>
    public void HideInventIf() {
        if (Instance.inventoryVisible) {
            Instance.Hide(null);
        }
    }

    /// <summary>
    /// This starts ShowInventory(delay), which waits and then starts ShowInventory(). Meanwhile
    /// this polls every 0.01 s until the transition callback sets inventoryVisible, then runs the
    /// action. If the inventory is already visible, the action runs at once.
    /// </summary>
    private IEnumerator ShowInventory(float delay, H2Action actionWhenVisible) {
        StartCoroutine(ShowInventory(delay));
        while (!inventoryVisible) {
            yield return new WaitForSeconds(0.01f);
        }
        if (actionWhenVisible != null) {
            actionWhenVisible();
        }
    }

    public IEnumerator ShowInventory(float delay) {
        yield return new WaitForSeconds(delay);
        StartCoroutine(ShowInventory());
    }

    /// <summary>
    /// Does nothing when already hidden; otherwise the callback registered here clears
    /// inventoryVisible when the back transition finishes.
    /// </summary>
    public IEnumerator HideInventory() {
        if (!inventoryVisible) {
            yield break;
        }

        GetComponent<UIPanel>().SetTempTransitionDelegate(
            (UIPanelBase panel, EZTransition trans) => {
                HideView();
                inventoryVisible = false;
            }
        );

        GetComponent<UIPanel>().StartTransition("Bring In Back");
        yield return null;
    }

    /// <summary>
    /// Unlike HideInv, the action runs inside the transition callback, so it never runs when the
    /// inventory is already hidden.
    /// </summary>
    public IEnumerator HideInventory(H2Action actionWhenHided) {
        if (!inventoryVisible) {
            yield break;
        }

        GetComponent<UIPanel>().SetTempTransitionDelegate(
            (UIPanelBase panel, EZTransition trans) => {
                HideView();
                inventoryVisible = false;
                if (actionWhenHided != null) {
                    actionWhenHided();
                }
            }
        );

        GetComponent<UIPanel>().StartTransition("Bring In Back");
        yield return null;
    }

    /// <summary>
    /// Waits 0.2 s for pending destroys, then lays the elements out from the mover, each at the
    /// running total of width plus spacing. For example, widths 40 and 60 with spacing 10 give x =
    /// 50 and 120.
    /// </summary>
    IEnumerator RearrangeElements() {
        yield return new WaitForSeconds(0.2f);
        H2InventoryElement[] h2Elements = GetElements();
        float width = 0.0f;
        for (int i = 0; i < h2Elements.Length; i++) {
            width += h2Elements[i].GetComponent<SpriteBase>().width + spaceBetweenElements;
            h2Elements[i].transform.localPosition = new Vector3(width, 0.0f, -2.0f);
        }
    }

    /// <summary>
    /// Destroys at once so lookups and layout later in the same frame no longer see the elements;
    /// resourceIds is left unchanged.
    /// </summary>
    void RemoveAllItems() {
        H2InventoryElement[] elements = GetElements();
        for (int i = 0; i < elements.Length; i++) {
            DestroyImmediate(elements[i].gameObject);
        }
    }

    /// <summary>
    /// Resets both the id list and the element objects.
    /// </summary>
    public void ClearInventory() {
        resourceIds = new List<string>();
        RemoveAllItems();
    }

    public GameObject Mover {
        get { 
            return _mover; 
        }
    }

    /// <summary>
    /// Marks every object in the hierarchy, this one included, as persistent across level loads.
    /// </summary>
    public void DontDestroy() {
        Transform[] allElements = GetComponentsInChildren<Transform>();
        for (int i = 0; i < allElements.Length; i++) {
            DontDestroyOnLoad(allElements[i].gameObject);
        }
    }
    
    /// <summary>
    /// Exact comparison with no trimming.
    /// </summary>
    public bool ContainsId(string id) {
        if(resourceIds == null) {
            resourceIds = new List<string>();
        }
        return resourceIds.Contains(id);
    }

    /// <summary>
    /// Stops at the first missing id; an empty argument list gives true.
    /// </summary>
    public bool ContainsIds(params string[] ids) {
        bool allContains = true;
        for (int i = 0; i < ids.Length; i++ ) {
            if (!ContainsId(ids[i])) {
                allContains = false;
                break;
            }
        }
        return allContains;
    }

    /// <summary>
    /// Returns the live list, so callers' changes alter the saved ids without adding or removing
    /// element objects.
    /// </summary>
    public List<string> ResourcesIds {
        get {
            if (resourceIds == null) {
                resourceIds = new List<string>();
            }
            return resourceIds;
        }
    }

    public H2DraggableActionElement[] DraggableElements {
        get {
            return GetComponentsInChildren<H2DraggableActionElement>();
        }
    }

    /// <summary>
    /// Deselect is called only on elements in the Selected state.
    /// </summary>
    public void DeselectAll() {
        H2DraggableActionElement[] elems = DraggableElements;
        for (int i = 0; i < elems.Length; i++) {
            if (elems[i].currentState == H2DraggableActionElement.State.Selected) {
                elems[i].Deselect();
            }
        }
    }

    /// <summary>
    /// First selected draggable element in hierarchy order, or null.
    /// </summary>
    public H2DraggableActionElement SelectedElement {
        get {
            H2DraggableActionElement[] elems = DraggableElements;
            for (int i = 0; i < elems.Length; i++) {
                if (elems[i].currentState == H2DraggableActionElement.State.Selected) {
                    return elems[i];
                }
            }
            return null;
        }
    }

    /// <summary>
    /// Unlike HideInventory(H2Action), this runs the action even when the inventory was already
    /// hidden, since the polling loop then ends at once.
    /// </summary>
    public IEnumerator HideInv(H2Action actionWhenHided) {
        StartCoroutine(HideInventory());
        while (inventoryVisible)
            yield return new WaitForSeconds(0.01f);
        if (actionWhenHided != null) {
            actionWhenHided.Invoke();
        }
    }

    /// <summary>
    /// Hide(delay, action) waits the delay and then comes through here.
    /// </summary>
    public void Hide(H2Action actionWhenHided = null) {
        StartCoroutine(HideInv(actionWhenHided));
    }

    public void Hide(float delay, H2Action actionWhenHided) {
        StartCoroutine(HideInv(delay, actionWhenHided));
    }

    IEnumerator HideInv(float delay, H2Action actionWhenHided) {
        yield return new WaitForSeconds(delay);
        Hide(actionWhenHided);
    }

    /// <summary>
    /// Removes only the first list entry with the selected element's id, so other copies of that id
    /// stay. The element is deselected before it is destroyed, and the row is then rearranged.
    /// </summary>
    public void RemoveSelected() {
        int index = -1;
        H2DraggableActionElement selected = SelectedElement;
        if (selected) {
            for (int i = 0; i < resourceIds.Count; i++) {
                if (resourceIds[i] == selected.InventoryElement.resourceId) {
                    index = i;
                    break;
                }
            }
            if (index >= 0) {
                resourceIds.RemoveAt(index);
            }
            selected.Deselect();
            Destroy(selected.gameObject);
            StartCoroutine(RearrangeElements());
        }
    }

    public void MoveInHitns(GameObject obj, H2Action actionWhenMoved) {
        StartCoroutine(MoveInH(obj, actionWhenMoved));
    }

    /// <summary>
    /// Builds a one-second clip at runtime that moves obj onto the hint panel's parent, shrinks its
    /// x and y scale to 0.5 and fades every material color channel to zero. After the clip's length
    /// it runs the action and deactivates obj. Without a hint panel under this inventory, nothing
    /// plays and the action is never called.
    /// </summary>
    IEnumerator MoveInH(GameObject obj, H2Action actionWhenMoved) {
        if (!obj.animation) {
            obj.AddComponent<Animation>();
        }
        // Drops a clip left by an earlier call so the new one, under the same name, starts from
        // current positions.
        AnimationClip oldClip = obj.animation.GetClip("inhint");
        if (oldClip) {
            obj.animation.RemoveClip(oldClip);
        }

        H2HintPanel hint = GetComponentInChildren<H2HintPanel>();
        GameObject hObj = null;
        if (hint) {
            hObj = hint.transform.parent.gameObject;
        }

        if (hObj) {
            AnimationClip clip = new AnimationClip();
            
            // The target is converted into obj's parent space because the curves drive
            // localPosition; a root object uses the world position directly.
            Vector3 target = obj.transform.parent ? obj.transform.parent.InverseTransformPoint(hObj.transform.position) : hObj.transform.position;
            AnimationCurve xc = AnimationCurve.Linear(0, obj.transform.localPosition.x, 1, target.x);
            AnimationCurve yc = AnimationCurve.Linear(0, obj.transform.localPosition.y, 1, target.y);
            AnimationCurve zc = AnimationCurve.Linear(0, obj.transform.localPosition.z, 1, target.z);
            
            AnimationCurve sxc = AnimationCurve.Linear(0, obj.transform.localScale.x, 1, 0.5f);
            AnimationCurve syc = AnimationCurve.Linear(0, obj.transform.localScale.y, 1, 0.5f);
            // z scale keeps its current value, so only x and y shrink.
            AnimationCurve szc = AnimationCurve.Linear(0, obj.transform.localScale.z, 1, obj.transform.localScale.z);

            AnimationCurve mrc = AnimationCurve.Linear(0, obj.renderer.material.color.r, 1, 0);
            AnimationCurve mgc = AnimationCurve.Linear(0, obj.renderer.material.color.g, 1, 0);
            AnimationCurve mbc = AnimationCurve.Linear(0, obj.renderer.material.color.b, 1, 0);
            AnimationCurve mac = AnimationCurve.Linear(0, obj.renderer.material.color.a, 1, 0);

            clip.SetCurve(string.Empty, typeof(Transform), "localPosition.x", xc);
            clip.SetCurve(string.Empty, typeof(Transform), "localPosition.y", yc);
            clip.SetCurve(string.Empty, typeof(Transform), "localPosition.z", zc);

            clip.SetCurve(string.Empty, typeof(Transform), "localScale.x", sxc);
            clip.SetCurve(string.Empty, typeof(Transform), "localScale.y", syc);
            clip.SetCurve(string.Empty, typeof(Transform), "localScale.z", szc);

            clip.SetCurve(string.Empty, typeof(Material), "_Color.r", mrc);
            clip.SetCurve(string.Empty, typeof(Material), "_Color.g", mgc);
            clip.SetCurve(string.Empty, typeof(Material), "_Color.b", mbc);
            clip.SetCurve(string.Empty, typeof(Material), "_Color.a", mac);

            obj.animation.AddClip(clip, "inhint");
            obj.animation.Play("inhint");
            yield return new WaitForSeconds(obj.animation.GetClip("inhint").length);

            if (actionWhenMoved != null) {
                actionWhenMoved.Invoke();
            }

            obj.gameObject.SetActiveRecursively(false);
        }
    }

    /// <summary>
    /// Puts this object and every descendant on layer 8.
    /// </summary>
    public void SetGUILayer() {
        Transform[] trsfms = GetComponentsInChildren<Transform>();
        for (int i = 0; i < trsfms.Length; i++) {
            trsfms[i].gameObject.layer = 8;
        }
    }

    /// <summary>
    /// Layer 0 is Unity's Default layer; applied to this object and every descendant.
    /// </summary>
    public void SetDefaultLayer() {
        Transform[] trsfms = GetComponentsInChildren<Transform>();
        for (int i = 0; i < trsfms.Length; i++) {
            trsfms[i].gameObject.layer = 0;
        }
    }

    /// <summary>
    /// Returns the draggable component of the first element with exactly this id, or null when no
    /// element matches.
    /// </summary>
    public H2DraggableActionElement GetDraggableElement(string resourceId) {
        H2InventoryElement[] elements = GetElements();
        for (int i = 0; i < elements.Length; i++) {
            if(elements[i].resourceId == resourceId) {
                return elements[i].GetComponent<H2DraggableActionElement>();
            }
        }
        return null;
    }
    
    /// <summary>
    /// Same search, returning the element itself.
    /// </summary>
    public H2InventoryElement GetElement(string rid) {
        H2InventoryElement[] elements = GetElements();
        for(int i = 0; i < elements.Length; i++) {
            if(elements[i].resourceId == rid) {
                return elements[i];
            }
        }
        return null;
    }
}
