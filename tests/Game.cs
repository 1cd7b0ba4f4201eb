using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// each test starts scene 0 afresh, with the static state reset
public abstract class Game
{
    protected Game()
    {
        GameManager._instance = null;
        UI_Manager._instance = null;
        GameManager._startPos = new Vector2();
        GameManager._checkPointSceneIdx = 0;
        GameManager._checkPointPos = new Vector2();
        Engine.Reset();
        Scenes.Register();
        UnityEngine.Random.InitState(1);
        Engine.LoadScene(0);
    }

    protected static void Do(params string[] commands)
    {
        foreach (string command in commands)
            Program.Command(command);
    }

    protected static GameObject Find(string name) => Program.Find(name);

    protected static T Get<T>(string name) where T : Component => Find(name).GetComponent<T>();

    // a field of any access
    protected static T Field<T>(object target, string field) => (T)Scenes.Field(target, field).GetValue(target);

    protected static Doge Doge => Get<Doge>("Doge");
}
