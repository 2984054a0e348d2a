/*
 * Drives the example through Program.Run and checks movement, jumping, shurikens, the bow, the
 * camera, the enemy, death and scene changes after set numbers of frames. The engine, GlobalCode,
 * EnemyController and Application keep their state in static fields, so the constructor clears the
 * flags, rebuilds the build and enters level one with Play before each test. xUnit makes a new
 * instance for every test and runs one class's tests one at a time, so each test starts from that
 * same level.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// Each test starts the example's build and clicks Play, then plays the level from its first frame.
public class GameTests
{
    public GameTests()
    {
        // Statics outlive a test: a Quit leaves isPlaying false, which would stop every later Run
        // from stepping.
        GlobalCode.died = GlobalCode.nextLevel = EnemyController.destroyed = false;
        Application.isPlaying = true;
        Program.Start();
        Program.Run("Play");
    }

    static Character_Controller Player => GameObject.Find("Player").GetComponent<Character_Controller>();
    static Vector3 At(string name) => GameObject.Find(name).transform.position;
    static int Scene => SceneManager.GetActiveScene().buildIndex;

    [Fact]
    public void ArrowsAccelerateToTheCapAndReleasedSpeedDecaysAndSnapsToZero()
    {
        Program.Run("RightArrow");
        Assert.Equal(0.012f, Player.speed, 4);
        Program.Run("RightArrow 9");
        Assert.Equal(0.11f, Player.speed, 4);
        Assert.True(Player.anim.GetBool("isRight"));
        Assert.True(At("Player").x > 2.5f);
        // A number alone steps that many frames with no key held.
        Program.Run("8");
        Assert.Equal(0.014f, Player.speed, 4);
        Program.Run("1");
        Assert.Equal(0, Player.speed);
        Assert.True(Player.anim.GetBool("isStill"));
        Program.Run("LeftArrow");
        Assert.False(Player.anim.GetBool("isRight"));
    }

    [Fact]
    public void AHandOnTheWallStopsThePushAndWalkingAwayWorks()
    {
        // Thirty frames bring the left hand to the wall face at x 0; ten more then leave x
        // unchanged.
        Program.Run("LeftArrow 30");
        float x = At("Player").x;
        Program.Run("LeftArrow 10");
        Assert.Equal(x, At("Player").x);
        Program.Run("RightArrow 10");
        Assert.True(At("Player").x > x + 0.3f);
    }

    [Fact]
    public void UpArrowJumpsFromTheGroundOnlyAndThePlayerFallsFasterAndLands()
    {
        Program.Run("RightArrow 20");
        Program.Run("UpArrow");
        Program.Run("20");
        Assert.True(At("Player").y > 4);
        var rb = Player.rb;
        float v = rb.velocity.y;
        Program.Run("UpArrow");
        Assert.True(rb.velocity.y < v);
        Program.Run("80");
        v = rb.velocity.y;
        Program.Run("1");
        // Engine.Physics adds -9.81 × 0.02 = -0.1962 each step; the test expects the falling
        // velocity to grow by 2% besides.
        Assert.Equal(v * 1.02f - 9.81f * 0.02f, rb.velocity.y, 3);
        Program.Run("60");
        // 0.6 is the starting height, where the foot's box rests on the ground top.
        Assert.Equal(0.6f, At("Player").y, 2);
        Assert.True(Player.foot.GetComponent<FootController>().isGrounded);
    }

    [Fact]
    public void AShurikenFliesAtTwentyUnderItsParentPastTheHandsAndIsGoneAfterHalfASecond()
    {
        Program.Run("UpArrow RightArrow");
        Program.Run("20");
        Program.Run("Space");
        var shuriken = GameObject.Find("Shuriken(Clone)");
        Assert.Same(Player.shurikenParent.transform, shuriken.transform.parent);
        Assert.Equal(20, shuriken.GetComponent<Rigidbody2D>().velocity.x);
        Program.Run("20");
        Assert.Equal(1, Player.shurikenParent.transform.childCount);
        Assert.False(Player.rightHand.GetComponent<RightHandController>().touching);
        // The throw's frame plus 27 more exceed the 25 steps of 0.02 s in half a second.
        Program.Run("7");
        Assert.Null(GameObject.Find("Shuriken(Clone)"));
    }

    [Fact]
    public void AShurikenThrownLeftIsFlippedAndBreaksOnTheWall()
    {
        Program.Run("LeftArrow");
        Program.Run("Space");
        var shuriken = GameObject.Find("Shuriken(Clone)");
        Assert.Equal(-20, shuriken.GetComponent<Rigidbody2D>().velocity.x);
        Assert.True(shuriken.GetComponent<SpriteRenderer>().flipX);
        Program.Run("8");
        // The left wall's face at x 0 is about two units from the player, and a shuriken at 20
        // covers 0.4 a step.
        Assert.Null(GameObject.Find("Shuriken(Clone)"));
    }

    [Fact]
    public void TheBowTurnsAndMovesToTheFacingSide()
    {
        var bow = Player.Bow.transform;
        Program.Run("RightArrow");
        Assert.Equal(0, bow.localEulerAngles.y);
        Assert.Equal(0.4f, bow.localPosition.x);
        Program.Run("LeftArrow");
        Assert.Equal(180, bow.localEulerAngles.y);
        Assert.Equal(-0.4f, bow.localPosition.x);
    }

    [Fact]
    public void TheCameraFollowsThePlayersXAndKeepsItsYAndZ()
    {
        Program.Run("RightArrow 20");
        // y 2 and z -10 are where Level placed the camera.
        Assert.Equal(new Vector3(At("Player").x, 2, -10), At("Camera"));
    }

    [Fact]
    public void TheEnemyReversesEvery41FramesAndOnBumpingAWall()
    {
        var rb = GameObject.Find("Enemy").GetComponent<Rigidbody2D>();
        Program.Run("40");
        float v = rb.velocity.x;
        Program.Run("1");
        // Frame 41 of the level is the first with the reversed velocity; 41 frames later it flips
        // back.
        Assert.Equal(-v, rb.velocity.x);
        Program.Run("40");
        Assert.Equal(-v, rb.velocity.x);
        Program.Run("1");
        Assert.Equal(v, rb.velocity.x);
        // Its box now spans x 0.2 to 1.0, 0.2 from the left wall's face, so it bumps the wall
        // within the six frames.
        rb.transform.position = new Vector3(0.6f, 0.5f, 0);
        Program.Run("6");
        Assert.Equal(-v, rb.velocity.x);
    }

    [Fact]
    public void TouchingTheEnemyKillsThePlayerAndTheFadeReloadsTheLevel()
    {
        var player = GameObject.Find("Player");
        bool handTouched = false;
        // Stops once Find returns a new Player object, which means the level was built again.
        for (int i = 0; i < 60 && GameObject.Find("Player") == player; i++)
        {
            Program.Run("RightArrow");
            handTouched |= Player.rightHand.GetComponent<RightHandController>().touching;
        }
        Assert.True(handTouched);
        Assert.NotSame(player, GameObject.Find("Player"));
        Assert.Equal(1, Scene);
        Assert.Equal(2, At("Player").x);
        Assert.False(GlobalCode.died || EnemyController.destroyed);
    }

    [Fact]
    public void AShurikenKillsTheEnemyAndTheEntranceLoadsTheNextSceneUntilTheBuildEnds()
    {
        // The first pass moves from scene 1 to 2; the second stays in scene 2, since the build
        // holds only indices 0 to 2 and LoadScene ignores any index past them.
        for (int scene = 1; scene <= 2; scene++)
        {
            Program.Run("RightArrow");
            Program.Run("Space");
            Program.Run("20");
            Assert.Null(GameObject.Find("Enemy"));
            Assert.Null(GameObject.Find("Shuriken(Clone)"));
            Program.Run("RightArrow 150");
            Assert.Equal(2, Scene);
        }
        Assert.False(GlobalCode.nextLevel);
    }

    [Fact]
    public void PlayStartsLevelOneThroughTheFadeAndQuitEnds()
    {
        // Start reloads the menu whatever scene the constructor left.
        Program.Start();
        Assert.Equal(0, Scene);
        Program.Run("Play");
        Assert.Equal(1, Scene);
        Program.Start();
        Program.Run("Quit");
        Assert.False(Application.isPlaying);
        // Quit clears isPlaying before Run's loop, so no frame runs and the menu scene stays.
        Assert.Equal(0, Scene);
    }
}
