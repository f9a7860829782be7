using UnityEngine;

/// <summary>
/// LOD manager debuger.
/// </summary>
public class LODManagerDebuger : MonoBehaviour
{
	
}
