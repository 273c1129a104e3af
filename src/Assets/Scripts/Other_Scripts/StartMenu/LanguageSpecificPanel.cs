/*
 * Finds or creates a panel component and toggles a UI subtree so that only elements tagged with
 * the requested language show. Awake walks the panel's own hierarchy once and sorts its
 * descendants by whether they carry a LanguageSpecificElement. Showing walks the target subtree
 * again: untagged objects are switched on, and tagged ones follow their language. Hiding switches
 * the whole subtree off.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(UIPanel))]
public class LanguageSpecificPanel : MonoBehaviour 
{
    protected List<GameObject> nonLangSpecificItems = new List<GameObject>();
    protected List<GameObject> langSpecificItems = new List<GameObject>();
    
    /// <summary>
    /// Returns the first LanguageSpecificPanel that Unity reports, including inactive ones. If
    /// there is none, it builds a new object, and RequireComponent makes Unity add a UIPanel
    /// alongside it.
    /// </summary>
    public static LanguageSpecificPanel Instance
    {
        get
        {
            UnityEngine.Object[] found = Resources.FindObjectsOfTypeAll(typeof(LanguageSpecificPanel));
            LanguageSpecificPanel instance = found.Length > 0 ? found[0] as LanguageSpecificPanel : null;
            if (instance != null)
            {
                return instance;
            }
            GameObject go = new GameObject("Language Specific Panel");
            instance = go.AddComponent<LanguageSpecificPanel>();
            return instance;
        }

    }

    public bool IsVisible
    {
        get
        {
            return gameObject.active;
        }
    }

    /// <summary>
    /// Walks depth-first in pre-order, so each child is added before its descendants and the parent
    /// itself is left out. For A with children B (holding C) and D, the list becomes B, C, D.
    /// </summary>
    protected void GetChildrensRecursive(GameObject parent, ref List<GameObject> childrens) 
	{
        if (parent.transform.childCount == 0)
            return;
        for (int i = 0; i < parent.transform.childCount; i++)
        {
            childrens.Add(parent.transform.GetChild(i).gameObject);
            GetChildrensRecursive(parent.transform.GetChild(i).gameObject, ref childrens);
        }
    }

    protected void GetNonLanguageSpecificElements(GameObject parent, ref List<GameObject> childrens)
    {
        if (parent.transform.childCount == 0)
            return;
        for (int i = 0; i < parent.transform.childCount; i++)
        {
            GameObject currentGO = parent.transform.GetChild(i).gameObject;
            LanguageSpecificElement le = currentGO.GetComponent<LanguageSpecificElement>();
            if (le == null)
            {
                childrens.Add(currentGO);
            }
            
            // Recursion also continues below tagged objects, so untagged descendants of a
            // language-specific element are still collected.
            GetNonLanguageSpecificElements(parent.transform.GetChild(i).gameObject, ref childrens);
        }
    }

    protected void GetLanguageSpecificElements(GameObject parent, ref List<GameObject> childrens)
    {
        if (parent.transform.childCount == 0)
            return;
        for (int i = 0; i < parent.transform.childCount; i++)
        {
            GameObject currentGO = parent.transform.GetChild(i).gameObject;
            LanguageSpecificElement le = currentGO.GetComponent<LanguageSpecificElement>();
            if (le != null)
            {
                childrens.Add(currentGO);
            }
            GetLanguageSpecificElements(parent.transform.GetChild(i).gameObject, ref childrens);
        }
    }

    protected void Awake()
    {
        GetNonLanguageSpecificElements(gameObject, ref this.nonLangSpecificItems);
        GetLanguageSpecificElements(gameObject, ref this.langSpecificItems);
    }

    // Use this for initialization
    protected void Start()
    {

    }

    #region API
    public void ActivateObjectWithLanguageRecursively(bool show, GameObject go, LocalizarionLanguage lang)
    {
        // Showing activates this panel's own object, not go itself, and then visits go's
        // descendants in pre-order.
        if (show)
        {
            //parent should have been active
            this.gameObject.active = true;
            List<GameObject> childrens = new List<GameObject>();
            GetChildrensRecursive(go, ref childrens);
            for (int i = 0; i < childrens.Count; i++)
            {
                LanguageSpecificElement le = childrens[i].GetComponent<LanguageSpecificElement>();
                if (le == null)
                {
                    childrens[i].active = true;
                    continue;
                }

                // Tagged elements whose Language differs from lang are switched off, so only the
                // requested language's variants stay active.
                if (le.Language == lang)
                {
                    childrens[i].active = true;
                }
                else
                {
                    childrens[i].active = false;
                }
            }
        }
        else
        {
            // Hiding switches off go and every descendant, whatever their language tags. The
            // panel's own object is left as it is unless go is that object.
            go.SetActiveRecursively(false);
        }

        
    }

    #endregion
}
