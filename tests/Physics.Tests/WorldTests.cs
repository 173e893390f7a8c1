/*
 * Tests the physics World. Step reports contacts as Start, Stay and Stop while actors move, and
 * masked layers never form a pair. The tests also check the overlap, raycast and circle-cast
 * queries. Helpers build circle or box actors centred at a position with zero rotation. All
 * includes every layer used here, so queries can see every actor.
 */
using System.Collections.Generic;
using Brivabex.Physics;
using Xunit;
using State = Brivabex.Physics.ContactPair.ContactState;

public class WorldTests
{
    /// <summary>
    /// Layers 0, 1 and 2 are the only layers these tests use.
    /// </summary>
    static readonly int All = CollisionLayerMask.ToMasks(0, 1, 2);

    static Actor Circle(float radius, int layer, float x, float y) =>
        new Actor(new CircleShape(Vector2D.Zero, radius), layer, new Vector2D(x, y), 0f);

    /// <summary>
    /// The box has side length size and is centred on the actor: Box(2f, …, 10f, 0f) spans x 9 to
    /// 11, which is why the later raycast hits x = 9.
    /// </summary>
    static Actor Box(float size, int layer, float x, float y) =>
        new Actor(PolygonShape.CreateBoxShape(Vector2D.Zero, new Vector2D(size, size)), layer, new Vector2D(x, y), 0f);

    [Fact]
    public void StepReportsStartStayStopAndMaskedLayersNeverMeet()
    {
        var world = new World();
        // Only layers 0 and 1 are set to collide, so the layer-2 actor never pairs with the
        // layer-0 circle it overlaps.
        world.LayerMask.SetMask(0, 1, true);
        var circle = Circle(1f, 0, 0f, 0f);
        var box = Box(2f, 1, 5f, 0f);
        var masked = Circle(1f, 2, 0f, 0f); // on top of circle, but layers 0 and 2 do not collide
        world.AddActor(circle);
        world.AddActor(box);
        world.AddActor(masked);

        var events = new List<(Actor, Actor, State)>();
        world.OnContactPairChanged += (a0, a1, s) => events.Add((a0, a1, s));
        // Clears the events, runs one Step, checks that every event concerns circle and box in
        // either order, and returns only the states in order.
        List<State> Step()
        {
            events.Clear();
            world.Step();
            var states = new List<State>();
            foreach (var (a0, a1, s) in events)
            {
                Assert.True((a0 == circle && a1 == box) || (a0 == box && a1 == circle));
                states.Add(s);
            }
            return states;
        }

        // The circle reaches x = 1 and the box starts at x = 4, so no contact is reported.
        Assert.Empty(Step());
        // The box now spans x 0.5–2.5 and overlaps the circle, which reaches x = 1.
        box.Position = new Vector2D(1.5f, 0f);
        Assert.Equal(new[] { State.Start }, Step());
        Assert.Equal(new[] { State.Stay }, Step());
        // The pair must stay one continuing contact, reported as Stay rather than Stop followed by
        // Start, even though the actors are found in the other order.
        circle.Position = new Vector2D(0.2f, 0f); // the broad phase now finds the pair the other way round
        Assert.Equal(new[] { State.Stay }, Step());
        // The box at -2.5 to -0.5 still overlaps the circle, which now spans -0.8 to 1.2.
        box.Position = new Vector2D(-1.5f, 0f);
        Assert.Equal(new[] { State.Stay }, Step());
        // The box at -6 to -4 is clear of the circle, so Stop is reported once and the next Step
        // reports nothing.
        box.Position = new Vector2D(-5f, 0f);
        Assert.Equal(new[] { State.Stop }, Step());
        Assert.Empty(Step());

        box.Position = new Vector2D(1.5f, 0f);
        Assert.Equal(new[] { State.Start }, Step());
        // Removing an actor that is in contact produces no Stop event on the next Step.
        world.RemoveActor(box);
        Assert.Empty(Step());
    }

    [Fact]
    public void QueriesFindTheRightActorAndMissWhereNothingIs()
    {
        var world = new World();
        var circle = Circle(1f, 0, 0f, 0f);
        var box = Box(2f, 1, 10f, 0f);
        world.AddActor(circle);
        world.AddActor(box);

        // The box spans 9–11 in x and -1–1 in y, so a probe centred at (10.8,0.8) lies inside it.
        Assert.True(world.OverlapCircle(out Actor found, 0.5f, new Vector2D(10.8f, 0.8f), All));
        Assert.Same(box, found);
        Assert.False(world.OverlapCircle(0.5f, new Vector2D(5f, 5f), All));
        // With only layer 1 in the mask, the circle at the origin is not seen.
        Assert.False(world.OverlapCircle(0.5f, Vector2D.Zero, CollisionLayerMask.ToMasks(1)));

        var list = new List<Actor>();
        // The AABB lies inside the unit circle and far from the box, so the list gets exactly the
        // circle.
        Assert.True(world.OverlapAABBAll(ref list, new AABB(new Vector2D(-0.5f, -0.5f), new Vector2D(0.5f, 0.5f)), All));
        Assert.Equal(new[] { circle }, list);
        Assert.False(world.OverlapAABB(new AABB(new Vector2D(4f, 4f), new Vector2D(6f, 6f)), All));

        // The ray starts at x = -5 and meets the circle's left surface at x = -1, a distance of 4.
        Assert.True(world.Raycast(out RaycastHit hit, new Vector2D(-5f, 0f), new Vector2D(20f, 0f), All));
        Assert.Same(circle, hit.Actor);
        Assert.Equal(-1f, hit.Point.X, 4);
        Assert.Equal(4f, hit.Distance, 4);
        // Masking out layer 0 skips the circle, so the ray reaches the box's left face at x = 9
        // with a normal pointing back along -x.
        Assert.True(world.Raycast(out hit, new Vector2D(-5f, 0f), new Vector2D(20f, 0f), CollisionLayerMask.ToMasks(1)));
        Assert.Same(box, hit.Actor);
        Assert.Equal(new Vector2D(9f, 0f), hit.Point);
        Assert.Equal(new Vector2D(-1f, 0f), hit.Normal);
        // A ray at y = 5 passes above both actors.
        Assert.False(world.Raycast(new Vector2D(-5f, 5f), new Vector2D(20f, 0f), All));

        // The centre ray passes above the box; only the circle's lower edge reaches it.
        Assert.True(world.CircleCast(out hit, 0.5f, new Vector2D(5f, 1.2f), new Vector2D(10f, 0f), All));
        Assert.Same(box, hit.Actor);
        // The circle first touches the box's corner (9,1) while its centre is still left of x = 9;
        // the test only requires the reported point to lie before that face.
        Assert.True(hit.Point.X < 9f);
        // An upward cast from x = 5 passes between the circle, which ends at x 1, and the box,
        // which starts at x 9.
        Assert.False(world.CircleCast(out hit, 0.5f, new Vector2D(5f, 0f), new Vector2D(0f, 10f), All));
    }

    [Fact]
    public void CircleCastStopsAtTheNearActorThatOnlyAnEdgeReaches()
    {
        var world = new World();
        // This box spans x 2.8–3.2 and y 0.3–0.7, so the radius-0.5 circle reaches it even though
        // the centre ray at y = 0 does not.
        var near = Box(0.4f, 0, 3f, 0.5f); // above the centre ray, on the right edge's
        var far = Box(1f, 0, 8f, 0f);
        world.AddActor(near);
        world.AddActor(far);

        Assert.True(world.CircleCast(out RaycastHit hit, 0.5f, Vector2D.Zero, new Vector2D(10f, 0f), All));
        Assert.Same(near, hit.Actor);
        // The hit must be reported before x = 2.8, the near box's left face, rather than at the
        // far box.
        Assert.True(hit.Point.X < 2.8f);
    }

    [Fact]
    public void CircleCastAgainstACircleGivesANormalBackTowardsTheCaster()
    {
        var world = new World();
        world.AddActor(Circle(1f, 0, 0f, 0f));

        // A radius-0.5 circle moving along +x into the unit circle at the origin should get a
        // normal of (-1,0).
        Assert.True(world.CircleCast(out RaycastHit hit, 0.5f, new Vector2D(-5f, 0f), new Vector2D(10f, 0f), All));
        Assert.Equal(-1f, hit.Normal.X, 4);
        Assert.Equal(0f, hit.Normal.Y, 4);
    }

    [Fact]
    public void RotatingAnActorKeepsItInTheBroadPhase()
    {
        var world = new World();
        var box = Box(2f, 0, 0f, 0f);
        world.AddActor(box);

        // Turned by 45 degrees, the corner reaches x = 1.414; only the rotation changed.
        box.RotationAngle = (float)System.Math.PI / 4f;
        // A probe reaching x 1.45 would miss the unrotated box, whose face is at x = 1, so a hit
        // shows the rotated shape is what gets tested.
        Assert.True(world.OverlapCircle(0.1f, new Vector2D(1.35f, 0f), All));
        // Rotated 45 degrees, the box covers |x|+|y| ≤ 1.414; (0.95,0.95) sums to 1.9, which is
        // about 0.34 away from that edge, more than the 0.1 radius.
        Assert.False(world.OverlapCircle(0.1f, new Vector2D(0.95f, 0.95f), All));
    }
}
