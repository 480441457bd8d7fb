// Stands in for the Unity engine so that the scripts run here: its UI components and scene loading.
using System;

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text;
    }

    public class Button : Behaviour
    {
        public bool interactable = true;
    }

    public class Image : Behaviour
    {
        public bool raycastTarget = true;
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        // Set by the host, which lays out the scene.
        public static Action<int> SceneLoader;

        public static void LoadScene(int sceneBuildIndex)
        {
            // Unlike Unity, which loads the scene on the next frame, this clears and lays out at
            // once.
            Engine.Objects.Clear();
            Engine.Invocations.Clear();
            SceneLoader(sceneBuildIndex);
        }
    }
}
