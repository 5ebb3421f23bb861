/*
 * On its first GUI call, draws a centred 100×30 box, starts loading the scene named main
 * additively and then destroys its own object.
 */
using System;
using UnityEngine;

[Serializable]
public class LoadingScreen : MonoBehaviour
{
    private bool Loaded;

    public virtual void OnGUI()
    {
        var h = Screen.height * 0.5f - 15;
        var w = Screen.width * 0.5f - 50;

        GUI.Box(new Rect(w, h, 100, 30), "Jacking in...");

        if(!Loaded)
        {
            Application.LoadLevelAdditive("main");
            Loaded = true;
        }

        Destroy(gameObject);
    }
}
