/*
 * Drives the paddle modes through the test loop. BallMode builds the 2D scene: a game manager with
 * a hidden loss panel, a UI manager, and a paddle that holds a ball point and a waiting ball. It
 * runs one frame and returns the pieces the tests check. The 2D tests press keys and send
 * collisions by hand, then check the launch, the lost lives and the loss panel. The 3D tests set
 * up a moving paddle, and a ball against a brick with hit points, without any shared scene.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PaddleTests : SceneTest
{
    /// <summary>
    /// Builds a kinematic ball with a force of 300. The launch tests expect 300 for both velocity
    /// components once the ball is released.
    /// </summary>
    static GameObject Ball(string name)
    {
        var ball = new GameObject(name);
        BallScript script = ball.AddComponent<BallScript>();
        script.rbb = ball.AddComponent<Rigidbody2D>();
        script.rbb.isKinematic = true;
        script.ballForce = 300;
        ball.AddComponent<Collider2D>();
        return ball;
    }

    /// <summary>The paddle-and-ball mode's scene: the "ui" object, the paddle with its ball point,
    /// and a ball waiting on it.</summary>
    static (UIManager ui, Transform paddle, GameObject loosePanel) BallMode()
    {
        var game = new GameObject("game").AddComponent<GameManager>();
        game.loosePanels = new[] { new GameObject("loose") };
        game.loosePanels[0].SetActive(false);
        var ui = new GameObject("ui") { tag = "ui" }.AddComponent<UIManager>();
        ui.livesText = new GameObject("lives").AddComponent<Text>();
        ui.ball = Loop.Prefab(Ball("ball prefab"));
        var paddle = new GameObject("paddle").transform;
        paddle.position = new Vector3(5, -40, 0);
        ui.ballPoint = new GameObject("ball point").transform;
        ui.ballPoint.SetParent(paddle);
        // The paddle sits at y -40 and the point's local offset is 3, so a waiting ball sits at y
        // -37, as the lost-ball test checks.
        ui.ballPoint.localPosition = new Vector3(0, 3, 0);
        Ball("ball").transform.SetParent(paddle);
        Loop.Frame();
        return (ui, paddle, game.loosePanels[0]);
    }

    [Fact]
    public void SpaceLaunchesTheBallOnce()
    {
        BallMode();
        Rigidbody2D body = Object.FindObjectsOfType<Rigidbody2D>().Single();
        // Space is released on two frames, yet the asserts show a single launch: the ball is
        // unparented, no longer kinematic and moving at 300 by 300.
        for (int i = 0; i < 2; i++)
        {
            Input.keyUp = KeyCode.Space;
            Loop.Frame();
        }
        Assert.Null(body.transform.parent);
        Assert.False(body.isKinematic);
        Assert.Equal(300, body.velocity.x);
        Assert.Equal(300, body.velocity.y);
    }

    [Fact]
    public void LostBallCostsALifeAndWaitsOnThePaddle()
    {
        var (ui, paddle, loosePanel) = BallMode();
        var hell = new GameObject("hell") { tag = "hell" };
        hell.AddComponent<Collider2D>();
        // Each of three losses sends the ball into the "hell" collider by hand, so the lives text
        // reads 2, then 1, then 0.
        for (int lost = 1; lost <= 3; lost++)
        {
            BallScript ball = Object.FindObjectsOfType<BallScript>().Single();
            ball.gameObject.SendMessage("OnCollisionEnter2D", new Collision2D(hell));
            Assert.Equal("" + (3 - lost), ui.livesText.text);
            // The frame lets the destroyed ball drop out of the find results before the next
            // assert.
            Loop.Frame();
            Assert.DoesNotContain(ball, Object.FindObjectsOfType<BallScript>());
            // Only after the first loss is the replacement checked and launched. It must wait on
            // the paddle at -37 and fly at 300, and the loss panel must stay hidden.
            if (lost == 1)
            {
                BallScript next = Object.FindObjectsOfType<BallScript>().Single();
                Assert.Same(paddle, next.transform.parent);
                Assert.Equal(-37, next.transform.position.y);
                Input.keyUp = KeyCode.Space;
                Loop.Frame();
                Assert.Equal(300, next.GetComponent<Rigidbody2D>().velocity.x);
                Assert.False(loosePanel.activeSelf);
            }
        }
        // After the third loss no ball is left and the loss panel shows.
        Assert.Empty(Object.FindObjectsOfType<BallScript>());
        Assert.True(loosePanel.activeSelf);
    }

    [Fact]
    public void PaddleMovesAndShootsIn3D()
    {
        var paddle = new GameObject("paddle").AddComponent<userTranslate1>();
        paddle.ball = Loop.Prefab(new GameObject("ball"));
        paddle.ball.AddComponent<Rigidbody>();
        // With the axis held at 1 for 0.04 seconds the paddle ends at x 1, which is where the shot
        // ball must appear.
        Input.axes["Horizontal"] = 1;
        Loop.Run(0.04f);
        Assert.Equal(1, paddle.transform.position.x, 0.001f);

        paddle.shootBall();
        Rigidbody ball = Object.FindObjectsOfType<Rigidbody>().Single();
        Assert.Equal(1, ball.transform.position.x, 0.001f);
        Assert.Equal(40400, ball.velocity.z, 0.01f);
    }

    [Fact]
    public void BallBreaksA3DBrickAtZero()
    {
        var brick = new GameObject("brick") { tag = "diamond" };
        brick.AddComponent<Collider>();
        // With two hit points, the first collision only shows the effect child and plays the
        // sound. The second collision deactivates the brick.
        brick.AddComponent<TriggerPoints>().hitPoints = 2;
        var ball = new GameObject("ball");
        ball.AddComponent<triggerPlayer1>();
        ball.AddComponent<AudioSource>();
        var effect = new GameObject("effect");
        effect.transform.SetParent(ball.transform);
        effect.SetActive(false);

        ball.SendMessage("OnCollisionEnter", new Collision(brick));
        Assert.True(effect.activeSelf);
        Assert.True(ball.GetComponent<AudioSource>().isPlaying);
        Assert.True(brick.activeSelf);
        ball.SendMessage("OnCollisionEnter", new Collision(brick));
        Assert.False(brick.activeSelf);
    }
}
