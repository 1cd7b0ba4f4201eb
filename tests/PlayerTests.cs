using UnityEngine;
using Xunit;

public class PlayerTests : Game
{
    [Fact]
    public void Walk()
    {
        Do("hold D", "run 20");
        Assert.Equal(new Vector2(0.1f, 0).ToString(), Field<Vector2>(Doge, "_currentSpeed").ToString());
        Do("hold A", "run 20");
        Assert.Equal(-1, Doge.transform.localScale.x);
        Do("hold", "run 10");
        Assert.Equal(0, Field<Vector2>(Doge, "_currentSpeed").magnitude);
    }
}
