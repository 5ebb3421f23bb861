/*
 * Cycles through the project's quality level names, showing the current one in ListText. Each
 * change is applied and saved at once under "Quality Setting". OnEnable reloads the names and the
 * current level, so the index matches the engine whenever the menu opens.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

[Serializable]
public class SetQuality : MonoBehaviour
{
    public UnityEngine.UI.Text ListText;
    private int _index;
    private List<string> _qualities;
    public SetQuality()
    {
        _index = -1;
        _qualities = new List<string>();
    }

    public virtual void OnEnable()
    {
        _index = (int)QualitySettings.currentLevel;

        var names = QualitySettings.names;
        _qualities.Clear();
        for (var i = 0; i < names.Length; i++)
        {
            _qualities.Add(names[i]);
        }

        UpdateText();
    }

    public virtual void TryIncreaseIndex()
    {
        // Wraps forward: with six levels, index 5 gives (5 + 1) % 6 = 0.
        _index = Mathf.Clamp((_index + 1) % _qualities.Count, 0, _qualities.Count - 1);
        UpdateText();
        Apply();
    }

    public virtual void TryDecreaseIndex()
    {
        _index--;
        if (_index < 0)
            _index = _qualities.Count - 1;

        UpdateText();
        Apply();
    }

    private void UpdateText()
    {
        ListText.text = _qualities[_index];
    }

    public virtual void Apply()
    {
        PlayerPrefs.SetInt("Quality Setting", _index);
        QualitySettings.SetQualityLevel(_index);

    }

}
