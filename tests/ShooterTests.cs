/*
 * Plays the brick shooter through Play and the scene's Drag and Pull inputs, then checks layout,
 * weapon choice, aiming, firing, breaking, reloading, losing, winning and saving. Bullets are
 * found by their triggerPlayer component and caught by handing them to the floor's trigger. Bricks
 * are hit by sending collisions directly. Several tests call Loop.Clear and play again, so each
 * half starts from a fresh scene, and the save checks reload the file in the test's own folder.
 */
using System.IO;
using System.Linq;
using ConsoliDLL;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ShooterTests : SceneTest
{
    static GameObject[] Bullets() => Object.FindObjectsOfType<triggerPlayer>().Select(b => b.gameObject).ToArray();

    /// <summary>
    /// Compares only x and y, within 0.01, so depth never affects a position or velocity check in
    /// this 2D scene.
    /// </summary>
    static void Near(Vector3 expected, Vector3 actual)
    {
        Assert.Equal(expected.x, actual.x, 0.01f);
        Assert.Equal(expected.y, actual.y, 0.01f);
    }

    /// <summary>
    /// Hands every bullet's collider to the floor's trigger, as if the whole volley had landed at
    /// once.
    /// </summary>
    static void CatchAll(ShooterScene scene)
    {
        foreach (GameObject bullet in Bullets()) scene.floor.SendMessage("OnTriggerEnter2D", bullet.GetComponent<Collider2D>());
    }

    [Fact]
    public void LaysOutLevelOne()
    {
        ShooterScene scene = Play(1);
        var bricks = scene.Bricks().ToList();
        Assert.Equal(48, GameManager.Instance.bricksCounter);
        // On level one, 48 bricks form 8 rows of 6. Each brick's nested text child shows its hit
        // points, which lie between 1 and 20.
        Assert.Equal(8, bricks.GroupBy(b => b.transform.position.y).Count(row => row.Count() == 6));
        Assert.All(bricks, b =>
        {
            int hits = b.GetComponent<TriggerPoints>().hitPoints;
            Assert.InRange(hits, 1, 20);
            Assert.Equal("" + hits, b.transform.GetChild(0).GetChild(0).GetComponent<Text>().text);
        });
    }

    [Fact]
    public void ArmsTheWeaponPicked()
    {
        ShooterScene scene = Play(1);
        // Weapon 0 puts the floor at y 61 and loads 24 bullets. Weapon 2 moves the floor to 85 and
        // swaps in the sprite and clip at index 2.
        Assert.Equal(61, scene.floor.transform.position.y);
        Assert.Equal(24, Bullets().Length);
        Assert.Equal("24", scene.weapon.bulletsText.text);

        Loop.Clear();
        scene = Play(1, 2);
        Assert.Equal(85, scene.floor.transform.position.y);
        Assert.Same(scene.weapon.guns[2], scene.weapon.GetComponent<SpriteRenderer>().sprite);
        Assert.Same(scene.weapon.audioClips[2], scene.weapon.GetComponent<AudioSource>().clip);
    }

    [Fact]
    public void DragTurnsTheWeaponWithinTheArc()
    {
        ShooterScene scene = Play(1);
        var animator = scene.weapon.GetComponent<Animator>();
        // Pressing the mouse stops the weapon's animator, and releasing it starts the animator
        // again.
        Input.mouseDown = true;
        Loop.Frame();
        Assert.False(animator.enabled);
        Input.mouseUp = true;
        Loop.Frame();
        Assert.True(animator.enabled);

        // A drag of 40 turns the weapon to 340 degrees. A drag of 400 stops at 272, which is the
        // -88 end of the arc written as an angle from 0 to 360.
        scene.Drag(40);
        Assert.Equal(340, scene.weapon.transform.eulerAngles.z, 0.01f);
        scene.Drag(400);
        Assert.Equal(272, scene.weapon.transform.eulerAngles.z, 0.01f);
    }

    [Fact]
    public void ReleaseFiresOneVolleyAlongTheAim()
    {
        ShooterScene scene = Play(1);
        scene.Drag(40);
        Loop.Run(1);
        scene.Drag(0);
        // After a drag of 40, one second and a release, the counter reads 11. Another 1.5 seconds
        // empties the weapon: the text reads 0, the laser is off, and there is one shoot trigger
        // and a sound.
        Assert.Equal(11, scene.weapon.tempInc2);
        Loop.Run(1.5f);

        Assert.Equal("0", scene.weapon.bulletsText.text);
        Assert.False(scene.weapon.GetComponent<Laser>().lr.enabled);
        Assert.Equal(new[] { "shoot" }, scene.weapon.GetComponent<Animator>().triggers);
        Assert.True(scene.weapon.GetComponent<AudioSource>().isPlaying);
        // Each bullet left from the muzzle child's position, scaled to 22, with its collider on
        // and a velocity of 30000 along the weapon's up.
        Assert.All(Bullets(), b =>
        {
            Assert.True(b.GetComponent<CircleCollider2D>().enabled);
            Assert.Equal(22, b.transform.localScale.x);
            Near(scene.weapon.transform.GetChild(0).position, b.transform.position);
            Near(scene.weapon.transform.up * 30000, b.GetComponent<Rigidbody2D>().velocity);
        });
    }

    [Fact]
    public void BulletBreaksABrickOnItsLastHit()
    {
        ShooterScene scene = Play(1);
        GameObject brick = scene.Bricks().First(), bullet = Bullets()[0];
        // With 2 hit points, the first hit lowers the label to 1 and hides the bullet's effect
        // child. The second hit deactivates the brick, drops the counter from 48 to 47, and shows
        // the effect and plays the sound.
        brick.GetComponent<TriggerPoints>().hitPoints = 2;
        bullet.SendMessage("OnCollisionEnter2D", new Collision2D(brick));
        Assert.Equal("1", brick.transform.GetChild(0).GetChild(0).GetComponent<Text>().text);
        Assert.False(bullet.transform.GetChild(0).gameObject.activeSelf);
        bullet.SendMessage("OnCollisionEnter2D", new Collision2D(brick));
        Assert.False(brick.activeSelf);
        Assert.Equal(47, GameManager.Instance.bricksCounter);
        Assert.True(bullet.transform.GetChild(0).gameObject.activeSelf);
        Assert.True(bullet.GetComponent<AudioSource>().isPlaying);
    }

    [Fact]
    public void AllBulletsBackReloadsTheWeapon()
    {
        ShooterScene scene = Play(1);
        float height = scene.spawner.transform.position.y, top = scene.Bricks().First().transform.position.y;
        scene.Drag(0);
        // Two and a half seconds lets the whole volley leave before every bullet is caught.
        Loop.Run(2.5f);
        CatchAll(scene);

        // A caught volley moves the spawner and the bricks down 6. It also turns the laser and the
        // pull-down button back on and reloads 24 bullets with their colliders off.
        Assert.Equal(height - 6, scene.spawner.transform.position.y);
        Assert.Equal(top - 6, scene.Bricks().First().transform.position.y);
        Assert.True(scene.weapon.GetComponent<Laser>().lr.enabled);
        Assert.True(scene.pullDownButton.interactable);
        Assert.Equal("24", scene.weapon.bulletsText.text);
        Assert.All(Bullets(), b => Assert.False(b.GetComponent<CircleCollider2D>().enabled));
        // After the next drag the counter is still 0 one second later. A further second and
        // another drag bring it to 1.
        scene.Drag(0);
        Loop.Run(1);
        Assert.Equal(0, scene.weapon.tempInc2);
        Loop.Run(1);
        scene.Drag(0);
        Assert.Equal(1, scene.weapon.tempInc2);
    }

    [Fact]
    public void PullDownCallsTheVolleyBack()
    {
        ShooterScene scene = Play(1);
        float height = scene.spawner.transform.position.y;
        scene.Drag(0);
        Loop.Run(1);
        // Pulling down mid-volley has the same effect as a catch: the spawner moves down 6 and all
        // 24 bullets return to the stay point. A second later the counter is 0 and the button is
        // usable.
        scene.Pull();

        Assert.Equal(height - 6, scene.spawner.transform.position.y);
        Assert.Equal("24", scene.weapon.bulletsText.text);
        Assert.Equal(24, Bullets().Length);
        Assert.All(Bullets(), b => Near(scene.weapon.bulletsStayPos.position, b.transform.position));
        Loop.Run(1);
        Assert.Equal(0, scene.weapon.tempInc2);
        Assert.True(scene.pullDownButton.interactable);
    }

    [Fact]
    public void BrickAtTheFailLineOrTheWeaponLosesTheLevel()
    {
        // On level 40 the stars are stored at index 39. The first failure records 0.688 and later
        // ones record 0.3, and reloading the save shows 0.3 was written.
        ShooterScene scene = Play(40);
        var brick = scene.Bricks().First().GetComponent<Collider2D>();
        float[] stars = { 0.688f, 0.3f, 0.3f };
        foreach (float expected in stars)
        {
            scene.failLine.SendMessage("OnTriggerEnter2D", brick);
            Assert.Equal(expected, SaveData.Instance.LevelsStars[39]);
        }
        Assert.True(scene.loosePanel.activeSelf);
        GSF_SaveLoad.LoadProgress();
        Assert.Equal(0.3f, SaveData.Instance.LevelsStars[39]);

        Loop.Clear();
        scene = Play(1);
        // A brick touching the weapon also loses the level.
        scene.weapon.gameObject.SendMessage("OnTriggerEnter2D", scene.Bricks().First().GetComponent<Collider2D>());
        Assert.True(scene.loosePanel.activeSelf);
    }

    /// <summary>
    /// Sets every brick to one hit point and breaks it with the first bullet.
    /// </summary>
    static void BreakAll(ShooterScene scene)
    {
        foreach (GameObject brick in scene.Bricks().ToList())
        {
            brick.GetComponent<TriggerPoints>().hitPoints = 1;
            Bullets()[0].SendMessage("OnCollisionEnter2D", new Collision2D(brick));
        }
    }

    [Fact]
    public void LastBrickWinsTheLevel()
    {
        ShooterScene scene = Play(12);
        Assert.False(scene.levelCompletePanel.activeSelf);
        BreakAll(scene);
        // Winning level 12 saves level 13 as reached and a full star at index 11.
        Assert.True(scene.levelCompletePanel.activeSelf);
        GSF_SaveLoad.LoadProgress();
        Assert.Equal(13, SaveData.Instance.Level);
        Assert.Equal(1, SaveData.Instance.LevelsStars[11]);

        // After a failure the level keeps its 0.688, and replaying it unlocks nothing new.
        Loop.Clear();
        // A new save folder keeps the win saved above from affecting what follows.
        Application.persistentDataPath = Directory.CreateTempSubdirectory().FullName;
        // Any collider tagged diamond that reaches the fail line loses the level, which leaves
        // 0.688 stars for level 12.
        Play(12).failLine.SendMessage("OnTriggerEnter2D", new GameObject("brick") { tag = "diamond" }.AddComponent<Collider2D>());
        Loop.Clear();
        scene = Play(12);
        // With level 20 already reached, winning level 12 again leaves both the reached level and
        // the 0.688 stars unchanged.
        SaveData.Instance.Level = 20;
        BreakAll(scene);
        Assert.Equal(0.688f, SaveData.Instance.LevelsStars[11]);
        Assert.Equal(20, SaveData.Instance.Level);
    }

    [Fact]
    public void ProgressIsSavedAndLoadedWithItsHash()
    {
        // Saving level 7 and 120 coins makes Build start on level 7, and WeaponsLock[1] reads back
        // as the false that was saved.
        SaveData.Instance = new SaveData(false, 7, 120, new[] { false, false, true, true }, new float[40]);
        GSF_SaveLoad.SaveProgress();
        ShooterScene.Build();
        Assert.Equal(7, GameManager.Instance.CurrentLevel);
        Assert.Equal(120, SaveData.Instance.Coins);
        Assert.False(SaveData.Instance.WeaponsLock[1]);

        string file = Directory.GetFiles(Application.persistentDataPath).Single();
        // Rewriting the coins in the saved file makes the next build reject it and fall back to
        // level 1 and 0 coins.
        File.WriteAllText(file, File.ReadAllText(file).Replace("<Coins>120</Coins>", "<Coins>999</Coins>"));
        Loop.Clear();
        ShooterScene.Build();
        Assert.Equal(1, GameManager.Instance.CurrentLevel);
        Assert.Equal(0, SaveData.Instance.Coins);

        // With no file at all, loading also gives level 1.
        File.Delete(file);
        GSF_SaveLoad.LoadProgress();
        Assert.Equal(1, SaveData.Instance.Level);
    }

    [Fact]
    public void AimLineFollowsTheAim()
    {
        ShooterScene scene = Play(1);
        Input.mouseDown = true;
        Loop.Frame();
        // Moving the held mouse 60 to the left turns the weapon so that the x of its up is below
        // -0.4. The laser then runs from the weapon to 150 along that up.
        Input.mousePosition.x -= 60;
        Loop.Run(0.04f);
        LineRenderer line = scene.weapon.GetComponent<Laser>().lr;
        Near(scene.weapon.transform.position, line.GetPosition(0));
        Near(scene.weapon.transform.position + scene.weapon.transform.up * 150, line.GetPosition(1));
        Assert.True(scene.weapon.transform.up.x < -0.4f);
    }
}
