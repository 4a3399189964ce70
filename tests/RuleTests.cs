using System.Linq;
using UnityEngine;
using Xunit;

public class RuleTests : SceneTest
{
    [Fact]
    public void ClampAngleKeepsTheArcAndStopsAtItsEnds()
    {
        Assert.Equal(30, userTranslate.ClampAngle(30, -88, 88));
        Assert.Equal(330, userTranslate.ClampAngle(-30, -88, 88));
        Assert.Equal(88, userTranslate.ClampAngle(90, -88, 88));
        Assert.Equal(272, userTranslate.ClampAngle(260, -88, 88));
    }

    [Fact]
    public void LevelPatterns()
    {
        // Level 12 keeps the diagonal of its 4 by 8 grid: columns 14 units apart, rows 12 apart,
        // odd rows 5 to the right.
        var diagonal = Play(12).Bricks().Select(b => (b.transform.position.x, b.transform.position.y));
        Assert.Equal(new[] { (-77f, 186f), (-58f, 174f), (-49f, 162f), (-30f, 150f) }, diagonal);
        Assert.Equal(4, GameManager.Instance.bricksCounter);

        // Level 6 samples the noise, which depends only on the level and the cell.
        Loop.Clear();
        var noise = Play(6).Bricks().Select(b => b.transform.position).ToList();
        Loop.Clear();
        Assert.Equal(noise, Play(6).Bricks().Select(b => b.transform.position));
        Assert.Equal(noise.Count, GameManager.Instance.bricksCounter);

        // Levels above 41, up to the 50 configured, take the same noise.
        Loop.Clear();
        int count = Play(45).Bricks().Count();
        Assert.NotEqual(0, count);
        Assert.Equal(count, GameManager.Instance.bricksCounter);
    }
}
