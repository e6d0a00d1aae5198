using UnityEngine;
using Xunit;
public class Scratch : Rig
{
    [Fact]
    public void Boot()
    {
        var audio = Audio();
        Catalogues();
        var v = Text("version"); v.gameObject.AddComponent<gameVersion>(); Wire(v.gameObject);
        Frames(3);
        Assert.Same(audio, AudioManager.instance);
        Assert.Contains(gm.gameVersion, v.text);
        Assert.Equal(100f, stats.instance.getStat("maxHP"));
    }
}
