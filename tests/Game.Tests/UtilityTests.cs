/*
 * Tests circle and arrow gizmo drawing through the recorded line list, an inclusive numeric range,
 * and a log written after a scene object is made and the engine steps once.
 */
using System.Linq;
using MeltaRa.Utillities;
using UnityEngine;
using Xunit;

public class UtilityTests : Play
{
	[Fact]
	public void J49_CircleHasItsSegmentsAndArrowItsBarbs()
	{
		GizmosExtra.GizmosDrawCircle(new Vector3(1, 0, 0), Vector3.forward, 2, 8);
		Assert.Equal(8, Gizmos.lines.Count);
		Assert.All(Gizmos.lines, l => Assert.Equal(2, (l.from - new Vector3(1, 0, 0)).magnitude, 3));
		// The last segment ends where the first begins, so the eight segments close the circle.
		Assert.Equal(Gizmos.lines[0].from.x, Gizmos.lines[7].to.x, 3);
		Gizmos.lines.Clear();
		GizmosExtra.GizmosDrawArrow(new Vector3(0, 0, 0), new Vector3(4, 0, 0), 1);
		Assert.Equal(3, Gizmos.lines.Count);
		// The two lines after the shaft are the barbs, with equal and opposite rises.
		Assert.Equal(new[] { 0.71f, -0.71f }, Gizmos.lines.Skip(1).Select(l => (float)System.Math.Round(l.to.y - l.from.y, 2)).OrderByDescending(y => y));
	}

	[Fact]
	public void J50_RangeIsInclusive()
	{
		Range range = new Range { Min = 1, Max = 3 };
		Assert.True(range.WithinRange(1) && range.WithinRange(3));
		Assert.False(range.WithinRange(0.9f) || range.WithinRange(3.1f));
	}

	[Fact]
	public void J51_TestactionLogsThroughStartIvent1()
	{
		Scenes.Make<Testaction>("Test").ololo = "hello from the event";
		Engine.Step();
		Assert.Contains("hello from the event", Log);
	}
}
