// Stand-in for the path-finding plug-in's NavMesh2D: the path is a straight line from the start to
// the target, ending exactly on the target.
using System.Collections.Generic;
using UnityEngine;

public static class NavMesh2D
{
	public static List<Vector2> GetSmoothedPath(Vector2 from, Vector2 to)
	{
		return new List<Vector2> { to };
	}
}
