/*
 * Tests traffic spawning and two small rendering and event helpers. QueryPositions must spread
 * cars evenly over sixty places and draw lanes from a pool of ten without repeats. The run's own
 * cars must sit on those places on five road lanes. A full-screen pass must draw one quad, and a
 * UFO state event must reach every listener.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using Xunit;

public class TrafficTests
{
    [Fact]
    public void QueryPositionsSpreadsCarsOverPlacesAndLanes()
    {
        TestScene.Fresh();
        var grid = Object.FindObjectOfType<UniformSpawnGrid>();
        var lanes = new List<int>();
        // The test checks that a count of zero gives an empty list. It then tries a count above
        // the ten-lane pool.
        foreach (int count in new[] { 0, 6, 25, 3 })
        {
            var points = new List<TrafficSpawnPoint>();
            grid.QueryPositions(count, points);
            Assert.Equal(count, points.Count);
            for (int i = 0; i < count; i++)
            {
                Assert.InRange(points[i].place, 0, 59);
                // Place i is near i times 60 over count. For six cars the targets are 0, 10, 20,
                // 30, 40 and 50, each within 2.5.
                Assert.InRange(points[i].place - i * 60f / count, -2.5f, 2.5f);
                lanes.Add(points[i].lane);
            }
        }
        // The run's traffic took a whole pool of ten lanes, so the pool starts afresh here.
        for (int i = 0; i < lanes.Count; i += 10)
        {
            var block = lanes.GetRange(i, System.Math.Min(10, lanes.Count - i));
            Assert.Equal(block.Count, new HashSet<int>(block).Count);
            Assert.All(block, a => Assert.InRange(a, 0, 9));
        }
    }

    [Fact]
    public void RunTrafficIsPlacedFromTheGrid()
    {
        TestScene.Fresh();
        var cars = Object.FindObjectsOfType<Traffic>();
        Assert.Equal(10, cars.Length);
        var perLane = new Dictionary<float, int>();
        foreach (var car in cars)
        {
            Vector3 p = car.transform.position;
            // Place 0 is at z 150 and places are 5 units apart. A car at z 200 is therefore at
            // place 10, which must be a whole number.
            float place = (p.z - 150) / 5;
            Assert.Equal(Mathf.Round(place), place);
            Assert.InRange(place, 0, 59);
            perLane[p.x] = perLane.TryGetValue(p.x, out int n) ? n + 1 : 1;
        }
        // Ten pool lanes, each once, on five road lanes: two cars a lane.
        Assert.Equal(new Dictionary<float, int> { { -8, 2 }, { -4, 2 }, { 0, 2 }, { 4, 2 }, { 8, 2 } }, perLane);
    }

    [Fact]
    public void FullScreenPassDrawsQuadWithFirstPass()
    {
        var rt = new RenderTexture(64, 32, 0);
        var material = new Material(Shader.Find("Hidden/Blit"));
        // The draw list is cleared so that Assert.Single counts only this render.
        GL.drawn.Clear();
        FullScreenRenderer.setRT(rt);
        FullScreenRenderer.render(material);
        Assert.Same(rt, Graphics.renderTarget);
        var quad = Assert.Single(GL.drawn);
        Assert.Equal(GL.QUADS, quad.mode);
        Assert.Same(material, quad.material);
        Assert.Equal(0, quad.pass);
        Assert.Same(rt, quad.target);
        Assert.True(quad.ortho);
        // The vertices are the clip-space corners in the order bottom-left, top-left, top-right,
        // bottom-right. The texcoords match each corner from 0 to 1.
        Assert.Equal(new[] { new Vector3(-1, -1, 0), new Vector3(-1, 1, 0), new Vector3(1, 1, 0), new Vector3(1, -1, 0) }, quad.vertices);
        Assert.Equal(new[] { new Vector2(0, 0), new Vector2(0, 1), new Vector2(1, 1), new Vector2(1, 0) }, quad.texcoords);
    }

    [Fact]
    public void UfoStateEventReachesListeners()
    {
        var e = new EventUfoChangingStateComplete();
        var first = new List<UfoState>();
        var second = new List<UfoState>();
        e.AddListener(first.Add);
        e.AddListener(second.Add);
        // Each Invoke reaches both listeners in the order the calls are made.
        e.Invoke(UfoState.Arriving);
        e.Invoke(UfoState.Leaving);
        Assert.Equal(new[] { UfoState.Arriving, UfoState.Leaving }, first);
        Assert.Equal(first, second);
    }
}
