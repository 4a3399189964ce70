using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ShooterTests : SceneTest
{
    [Fact]
    public void LaysOutLevelOne()
    {
        new GameObject("game").AddComponent<GameManager>();
        GameObject brick = Loop.Prefab(new GameObject("brick"));
        brick.AddComponent<TriggerPoints>();
        var label = new GameObject("label");
        label.transform.SetParent(new GameObject("canvas").transform);
        label.transform.parent.SetParent(brick.transform);
        label.AddComponent<Text>();
        var spawner = new GameObject("spawner").AddComponent<Spawner>();
        spawner.ObjectToSpawn = brick;
        spawner.spawnStartPoint = new GameObject("start").transform;
        spawner.spawnStartPoint.localScale = new Vector3(10, 10, 1);

        Loop.Frame();

        var bricks = Enumerable.Range(0, spawner.transform.childCount).Select(i => spawner.transform.GetChild(i)).ToList();
        Assert.Equal(48, GameManager.Instance.bricksCounter);
        Assert.Equal(8, bricks.GroupBy(b => b.position.y).Count(row => row.Count() == 6));
        Assert.All(bricks, b =>
        {
            int hits = b.GetComponent<TriggerPoints>().hitPoints;
            Assert.InRange(hits, 1, 20);
            Assert.Equal("" + hits, b.GetChild(0).GetChild(0).GetComponent<Text>().text);
        });
    }
}
