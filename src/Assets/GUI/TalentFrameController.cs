/*
 * Each frame, copies one talent's description, current points and points spent into three Text
 * fields. The talent is picked by index from the linked TalentsUGUI, and nothing updates until
 * that controller is assigned.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

[Serializable]
public class TalentFrameController : MonoBehaviour 
{
    public int index;
    public TalentsUGUI TalentsController;
    public Text DescriptionText;
    public Text CurrentPointsText;
    public Text AllocatedText;

    public virtual void Update()
    {
        if (!TalentsController)
            return;

        var talent = TalentsController.GetTalent(index);

        DescriptionText.text = talent.description;
        CurrentPointsText.text = talent.currentPoints.ToString();
        AllocatedText.text = "Points Spent:\n" + talent.allocated.ToString();
    }
}
