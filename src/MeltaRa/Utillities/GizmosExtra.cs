/*
 * Editor drawing helpers for gizmos that draw a circle as a polygon and an arrow with a two-line
 * head.
 */
using UnityEngine;


namespace MeltaRa.Utillities {
	public static class GizmosExtra {
		
		public static void GizmosDrawCircle( Vector3 position, Vector3 up, float size, int divisions )
		{
			// First rim point lies across up, up.magnitude * size from the centre.
			Vector3 vec1 = Vector3.Cross( up.y == 0 && up.z == 0 ? Vector3.up : Vector3.right, up ).normalized * up.magnitude * size;
			for ( int i = 0 ; i < divisions ; i ++ )
			{
				// Each step turns the rim point by 360/divisions degrees about up; for example, 4
				// divisions draws a square.
				Vector3 vec2 = Quaternion.AngleAxis( 360.0f / divisions, up ) * vec1 ;
				Gizmos.DrawLine ( position + vec1 , position + vec2 );
				vec1 = vec2;
			}
		}
		
		
		public static void GizmosDrawArrow( Vector3 from, Vector3 to, float arrowSize ) {
			Gizmos.DrawLine(from,to);
			Vector3 h = to-from;
			h = h.normalized*arrowSize;
			
			// The head lines turn the shaft by ±45 degrees about the z axis, so the head lies in
			// the XY plane.
			Gizmos.DrawLine(to, to-Quaternion.Euler(0,0,45)*h);
			Gizmos.DrawLine(to, to-Quaternion.Euler(0,0,-45)*h);
		}

	}
}
