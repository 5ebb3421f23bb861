/*
 * Each frame, shows the linked TalentsUGUI's temporary talent point count in lime on this object's
 * Text, or blanks it when the count is zero or below.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

[Serializable]
public class TempTalentPointsController : MonoBehaviour
{
    public TalentsUGUI TalentsController;
    private Text _text;

    public virtual void Awake()
    {
        _text = (Text)GetComponent(typeof(Text));
    }

    public virtual void Update()
    {
        var points = TalentsController.GetTempTalentPoints();
        string s;

        if (points <= 0)
            s = string.Empty;
        else
            s = "Talent Points:\n<color=lime>" + points + "</color>";

        _text.text = s;
    }
}
