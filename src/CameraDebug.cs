using UnityEngine;

/// <summary>
/// Editor-only wireframe box, resolutionWidth by resolutionHeight from this position and 1500 units
/// deep along z.
/// </summary>
public class CameraDebug : MonoBehaviour
{
	public float resolutionWidth;
	public float resolutionHeight;
	Vector3 depth = new Vector3(0,0,1500);


	void OnDrawGizmos()
	{
		// block3 is the corner opposite block0. For example, width 1024 and height 768 put it at
		// position + (1024, 768, 0).
		Vector3 block0 = this.transform.position;
		Vector3 block1 = this.transform.position+new Vector3(0,resolutionHeight,0);
		Vector3 block2 = this.transform.position+new Vector3(resolutionWidth,0,0);
		Vector3 block3 = this.transform.position+new Vector3(resolutionWidth,resolutionHeight,0);
		
		Gizmos.DrawLine( block0, block1 );
		Gizmos.DrawLine( block0, block2 );
		
		Gizmos.DrawLine( block1, block3 );
		Gizmos.DrawLine( block3, block2 );
		
		Gizmos.DrawLine( block0, block0+depth );
		Gizmos.DrawLine( block2, block2+depth );
		Gizmos.DrawLine( block1, block1+depth );
		Gizmos.DrawLine( block3, block3+depth );
		
		Gizmos.DrawLine( block0+depth, block1+depth );
		Gizmos.DrawLine( block0+depth, block2+depth );
		
		Gizmos.DrawLine( block1+depth, block3+depth );
		Gizmos.DrawLine( block3+depth, block2+depth );
	}
}
