/*
 * Makes the sibling InputField editable only when input is not coming from a controller, and
 * rechecks this each time the object is enabled. Awake caches the field before the first OnEnable.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;
using Boo.Lang;

[Serializable]
public class SelectElseIfController : MonoBehaviour
{
    private InputField _inputField;



    public SelectElseIfController()
    {
    }

    public virtual void Awake()
    {
        _inputField = (InputField)transform.GetComponent(typeof(InputField));
    }

    public virtual void OnEnable()
    {
        if (InputSwitcher.UsingController)
             _inputField.interactable = false;
        else
             _inputField.interactable = true;

    }

}
