/*
 * Draws a wireframe box gizmo in the scene view. Its front face is a resolutionWidth by
 * resolutionHeight rectangle whose lower-left corner is the object's position, and the box extends
 * along +z.
 */
using UnityEngine;

public class CameraDebug : MonoBehaviour
{
	public float resolutionWidth;
	public float resolutionHeight;
	/// <summary>
	/// Every corner is pushed back by this fixed 1500-unit z offset to form the back face. The
	/// lines from 26 on join each front corner to its back copy and then outline the back face.
	/// </summary>
	Vector3 depth = new Vector3(0,0,1500);


	void OnDrawGizmos()
	{
		// corner3 is opposite corner0. For example, width 1024 and height 768 put it at
		// position + (1024, 768, 0).
		Vector3 corner0 = this.transform.position;
		Vector3 corner1 = this.transform.position+new Vector3(0,resolutionHeight,0);
		Vector3 corner2 = this.transform.position+new Vector3(resolutionWidth,0,0);
		Vector3 corner3 = this.transform.position+new Vector3(resolutionWidth,resolutionHeight,0);
		
		Gizmos.DrawLine( corner0, corner1 );
		Gizmos.DrawLine( corner0, corner2 );
		
		Gizmos.DrawLine( corner1, corner3 );
		Gizmos.DrawLine( corner3, corner2 );
		
		Gizmos.DrawLine( corner0, corner0+depth );
		Gizmos.DrawLine( corner2, corner2+depth );
		Gizmos.DrawLine( corner1, corner1+depth );
		Gizmos.DrawLine( corner3, corner3+depth );
		
		Gizmos.DrawLine( corner0+depth, corner1+depth );
		Gizmos.DrawLine( corner0+depth, corner2+depth );
		
		Gizmos.DrawLine( corner1+depth, corner3+depth );
		Gizmos.DrawLine( corner3+depth, corner2+depth );
	}
}
