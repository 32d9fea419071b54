// Stand-in for the Unity engine: the UI, AI and SceneManagement parts that the scripts use.
using UnityEngine;

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        string shown;

        public string text
        {
            get => shown;
            set
            {
                if (shown != value) Engine.Show(name + " reads \"" + value + "\"");
                shown = value;
            }
        }
    }

    public class Image : Behaviour
    {
        Sprite shown;

        public Sprite sprite
        {
            get => shown;
            set
            {
                if (shown != value) Engine.Show(name + " shows " + value.name);
                shown = value;
            }
        }
    }

    public class Button : Behaviour { }
}

namespace UnityEngine.AI
{
    /// <summary>Agents don't move: the destination is only kept.</summary>
    public class NavMeshAgent : Behaviour
    {
        Vector3 goal;
        public float baseOffset;

        public Vector3 destination
        {
            get => goal;
            set
            {
                if (goal != value) Engine.Show(name + " heads for " + value);
                goal = value;
            }
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex;
    }

    /// <summary>No scene is written: a loaded scene is empty.</summary>
    public static class SceneManager
    {
        public static Scene GetActiveScene() => new Scene { buildIndex = Engine.scene };

        /// <summary>The scene changes, and the current one's objects are unloaded, at the end of the frame.</summary>
        public static void LoadScene(int sceneBuildIndex) => Engine.nextScene = sceneBuildIndex;
    }
}
