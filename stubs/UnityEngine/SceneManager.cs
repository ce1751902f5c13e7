// Stand-in for the Unity engine: scene loading from the builders that the host registered.
using System.Linq;

namespace UnityEngine.SceneManagement;

public static class SceneManager
{
    // Replaces every object with the named scene; a name not registered changes nothing.
    public static void LoadScene(string sceneName)
    {
        if (!Engine.scenes.TryGetValue(sceneName, out var build))
        {
            Engine.Print($"Scene '{sceneName}' is not in the build settings");
            return;
        }
        Engine.objects.Clear();
        Engine.routines.Clear();
        Engine.touching.Clear();
        Engine.loading = true;
        build();
        Engine.loading = false;
        Engine.Print($"scene {sceneName} loaded");
        Engine.objects.Where(o => o.transform.parent == null).ToList().ForEach(Engine.Wake);
    }
}
