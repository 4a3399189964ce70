// The engine's part for one level of the shooter: the objects that the level's scene holds, and the
// contacts that a physics engine would report. Sprites and clips are blank placeholders.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public class ShooterScene
{
    public GameManager game;
    public GameObject levelCompletePanel, loosePanel, floor, failLine;
    public Spawner spawner;
    public userTranslate weapon;
    public Button pullDownButton;
    /// <summary>
    /// Bullets already given their hit for the current shot; a bullet leaves the set once its
    /// collider is off again, so its next shot can hit again.
    /// </summary>
    readonly HashSet<GameObject> fired = new HashSet<GameObject>();

    public static ShooterScene Build()
    {
        var scene = new ShooterScene();
        // AddComponent runs GameManager's Awake at once, which loads the save and sets
        // CurrentLevel from it, so Main can only set the level after Build returns.
        scene.game = new GameObject("GameManager").AddComponent<GameManager>();
        scene.levelCompletePanel = new GameObject("level complete panel");
        scene.loosePanel = new GameObject("loose panel");
        scene.levelCompletePanel.SetActive(false);
        scene.loosePanel.SetActive(false);
        scene.game.levelCompletePanel = scene.levelCompletePanel;
        scene.game.loosePanels = new[] { scene.loosePanel };

        // Loop.Prefab keeps the brick, and the children made under it, out of Scene, so only its
        // copies are updated or found.
        GameObject brick = Loop.Prefab(new GameObject("brick"));
        brick.tag = "diamond";
        brick.AddComponent<TriggerPoints>();
        brick.AddComponent<Collider2D>();
        Child(Child(brick, "canvas", default), "label", default).AddComponent<Text>();
        scene.spawner = new GameObject("spawner").AddComponent<Spawner>();
        scene.spawner.ObjectToSpawn = brick;
        scene.spawner.spawnStartPoint = new GameObject("spawn start point").transform;
        // Print measures brick columns from this x, so moving the point shifts the printed grid
        // too.
        scene.spawner.spawnStartPoint.position = new Vector3(-77, 186, 0);
        scene.spawner.spawnStartPoint.localScale = new Vector3(10, 10, 1);

        GameObject bullet = Loop.Prefab(new GameObject("bullet"));
        bullet.tag = "Player";
        bullet.transform.position = new Vector3(0, 70, 0);
        // The collider starts off; Contacts takes a copy whose collider is on as a bullet in
        // flight.
        bullet.AddComponent<CircleCollider2D>().enabled = false;
        bullet.AddComponent<Rigidbody2D>();
        bullet.AddComponent<triggerPlayer>();
        bullet.AddComponent<AudioSource>();
        Child(bullet, "hit effect", default).SetActive(false);

        scene.floor = new GameObject("floor");
        scene.failLine = new GameObject("fail line");
        scene.failLine.transform.position = new Vector3(0, 100, 0);
        scene.failLine.AddComponent<levelFailed>();

        var weapon = new GameObject("weapon");
        weapon.transform.position = new Vector3(0, 50, 0);
        Child(weapon, "muzzle", new Vector3(0, 20, 0));
        weapon.AddComponent<SpriteRenderer>();
        weapon.AddComponent<AudioSource>();
        weapon.AddComponent<Animator>();
        Laser laser = weapon.AddComponent<Laser>();
        laser.lr = weapon.AddComponent<LineRenderer>();
        laser.length = 150;
        // userTranslate's Awake runs inside this AddComponent, before the fields below are set;
        // its Start waits for the first Loop.Frame, after all of them are.
        scene.weapon = weapon.AddComponent<userTranslate>();
        scene.weapon.guns = Enumerable.Range(0, 4).Select(i => new Sprite()).ToArray();
        scene.weapon.audioClips = Enumerable.Range(0, 4).Select(i => new AudioClip()).ToArray();
        scene.weapon.ball = bullet;
        scene.pullDownButton = new GameObject("pull-down button").AddComponent<Button>();
        scene.weapon.pullDownButton = scene.pullDownButton.gameObject;
        scene.weapon.bulletsText = new GameObject("bullets text").AddComponent<Text>();
        scene.weapon.bulletsStayPos = Child(weapon, "bullets stay", new Vector3(0, 20, 0)).transform;
        scene.weapon.spawnerTransform = scene.spawner.transform;
        scene.weapon.fallColTrans = scene.floor.transform;
        scene.floor.AddComponent<bulletCapture>().platform = weapon;
        return scene;
    }

    static GameObject Child(GameObject parent, string name, Vector3 localPosition)
    {
        var child = new GameObject(name);
        // SetParent keeps the world position, so localPosition is set afterwards to place the
        // child relative to its parent; a child of a prefab is out of the scene as well.
        child.transform.SetParent(parent.transform);
        child.transform.localPosition = localPosition;
        return child;
    }

    public bool Over => levelCompletePanel.activeSelf || loosePanel.activeSelf;

    public IEnumerable<GameObject> Bricks()
    {
        return Enumerable.Range(0, spawner.transform.childCount)
            .Select(i => spawner.transform.GetChild(i).gameObject).Where(b => b.activeSelf);
    }

    /// <summary>The finger goes down, moves the pixels at most 10 a frame and is lifted.</summary>
    public void Drag(float pixels)
    {
        Input.mousePosition = new Vector3(500, 300, 0);
        // Down and up each last a single frame, as Loop.Frame clears both at its end.
        Input.mouseDown = true;
        Loop.Frame();
        // Steps of at most 10 pixels: 25 gives 1 + 2 = 3 frames of about 8.33 each, and -5 gives
        // one frame of -5.
        int frames = 1 + (int)(Math.Abs(pixels) / 10);
        for (int i = 0; i < frames; i++)
        {
            Input.mousePosition.x += pixels / frames;
            Loop.Frame();
        }
        Input.mouseUp = true;
        Loop.Frame();
    }

    /// <summary>A tap on the pull-down button, which answers only while it is interactable.</summary>
    public void Pull()
    {
        if (pullDownButton.interactable) weapon.pullDownBullets();
    }

    /// <summary>The player's move, then the frames and contacts until the weapon has reloaded, the
    /// fail line's contact, and the 2 s before the next volley can go.</summary>
    public void Turn(Action move)
    {
        float height = spawner.transform.position.y;
        move();
        // The loop stops once the spawner's height changes, the level ends, or 500 frames pass,
        // which is 10 s at 0.02 s a frame.
        for (int i = 0; i < 500 && spawner.transform.position.y == height && !Over; i++)
        {
            Loop.Frame();
            Contacts();
        }
        // Only the first active brick found at or below the fail line is reported, and only once
        // per turn.
        GameObject low = Bricks().FirstOrDefault(b => b.transform.position.y <= failLine.transform.position.y);
        if (low != null && !Over) failLine.SendMessage("OnTriggerEnter2D", low.GetComponent<Collider2D>());
        if (!Over) Loop.Run(2.1f);
    }

    /// <summary>Each bullet, as it is fired, hits the nearest brick within half a column of its line;
    /// when the volley is over, every bullet reaches the floor.</summary>
    public void Contacts()
    {
        triggerPlayer[] bullets = UnityEngine.Object.FindObjectsOfType<triggerPlayer>();
        foreach (triggerPlayer bullet in bullets)
        {
            // A bullet whose collider is off leaves fired, so its next shot is aimed and hit anew.
            if (!bullet.GetComponent<CircleCollider2D>().enabled) fired.Remove(bullet.gameObject);
            else if (fired.Add(bullet.gameObject))
            {
                // transform.up is a unit vector, so below the dot product is the distance ahead
                // along the aim and the cross product the distance off it.
                Vector3 from = bullet.transform.position, aim = bullet.transform.up;
                // From (0, 70) aiming straight up, a brick at (5, 186) is 116 ahead and 5 off and
                // qualifies, while one at (-10, 150) is 10 off and is passed over; the nearest
                // qualifying brick wins.
                GameObject target = Bricks()
                    .Select(b => (brick: b, d: b.transform.position - from))
                    .Where(t => t.d.x * aim.x + t.d.y * aim.y > 0 && Math.Abs(t.d.x * aim.y - t.d.y * aim.x) <= 7)
                    .OrderBy(t => t.d.x * aim.x + t.d.y * aim.y).Select(t => t.brick).FirstOrDefault();
                // With no brick ahead the shot gets no hit at all, since fired already holds the
                // bullet.
                if (target != null) bullet.gameObject.SendMessage("OnCollisionEnter2D", new Collision2D(target));
            }
        }
        // While tempInc2 equals 24 this repeats every frame, reporting every active bullet to the
        // floor, hit or not.
        if (weapon.tempInc2 == 24)
        {
            foreach (triggerPlayer bullet in bullets) floor.SendMessage("OnTriggerEnter2D", bullet.GetComponent<Collider2D>());
        }
    }

    /// <summary>The weapon's angle, the bullets text, the bricks left and the bricks row by row.</summary>
    public void Print()
    {
        float angle = weapon.transform.eulerAngles.z;
        // Angles over 180 print as negative: 350 prints as -10.
        Console.WriteLine($"angle {(angle > 180 ? angle - 360 : angle):0.#}, bullets {weapon.bulletsText.text}, bricks {game.bricksCounter}");
        float left = spawner.spawnStartPoint.position.x;
        foreach (var row in Bricks().GroupBy(b => Math.Round(b.transform.position.y)).OrderByDescending(r => r.Key))
        {
            var line = new StringBuilder($"{row.Key,5} |");
            foreach (GameObject brick in row.OrderBy(b => b.transform.position.x))
            {
                // Columns are 7 units wide from the spawn start point: x = -63 gives (-63 + 77) /
                // 7 = column 2.
                int column = (int)Math.Round((brick.transform.position.x - left) / 7);
                // The row prefix is 7 characters, so column c starts at 7 + 3c, column 2 at 13;
                // Max gives no padding when the line already reaches that point.
                line.Append(' ', Math.Max(0, 7 + 3 * column - line.Length));
                line.Append(brick.GetComponent<TriggerPoints>().hitPoints.ToString().PadLeft(3));
            }
            Console.WriteLine(line);
        }
        if (levelCompletePanel.activeSelf) Console.WriteLine("Level complete");
        if (loosePanel.activeSelf) Console.WriteLine("Level failed");
    }
}
