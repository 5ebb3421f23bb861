/*
 * On every enable, makes this object the current selection of the EventSystem found by the object
 * name "EventSystem".
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using Object = UnityEngine.Object;
using Boo.Lang;

[Serializable]
public class SelectFirst : MonoBehaviour
{
    public SelectFirst()
    {
    }

    public virtual void OnEnable()
    {
        EventSystem eS = (EventSystem)GameObject.Find("EventSystem").GetComponent(typeof(EventSystem));
        eS.SetSelectedGameObject(this.gameObject, new BaseEventData(eS));
    }
}
