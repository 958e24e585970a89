using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A 2-D polygon given by its vertices in order.
/// </summary>
public class Polygon
{
	protected List<Vector2> vertices = new List<Vector2>();

	public void AddVertex(Vector2 vertex)
	{
		vertices.Add(vertex);
	}

	/// <summary>
	/// Even-odd rule: a ray from the point towards +x crosses the edges an odd number of times
	/// when the point is inside.
	/// </summary>
	public bool IsPointInPolygon(Vector2 point)
	{
		bool inside = false;
		for (int i = 0, j = vertices.Count - 1; i < vertices.Count; j = i++)
		{
			Vector2 a = vertices[i];
			Vector2 b = vertices[j];
			if ((a.y > point.y) != (b.y > point.y) &&
				point.x < (b.x - a.x) * (point.y - a.y) / (b.y - a.y) + a.x)
			{
				inside = !inside;
			}
		}
		return inside;
	}
}
