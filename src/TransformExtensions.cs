/*
 * Extension methods that reset a Transform's position, rotation and scale to zero, identity and
 * one, in world or local space, and format its values as one line of text.
 */
using UnityEngine;

/// <summary>
/// Transform extensions.
/// </summary>
public static class TransformExtensions
{
	/// <summary>
	/// Reset transform's world position.
	/// </summary>
	/// <param name="transform">Transform.</param>
	public static void ResetPosition(this Transform transform)
	{
		// Sets world position, so a child of a moved parent ends up with a nonzero localPosition.
		transform.position = Vector3.zero;
	}

	public static void ResetRotation(this Transform transform)
	{
		transform.rotation = Quaternion.identity;
	}

	public static void ResetScale(this Transform transform)
	{
		// Goes through localScale because lossyScale is read-only; under a scaled parent the world
		// scale stays the parent's.
		transform.localScale = Vector3.one;
	}

	public static void ResetLocalPosition(this Transform transform)
	{
		transform.localPosition = Vector3.zero;
	}

	public static void ResetLocalRotation(this Transform transform)
	{
		transform.localRotation = Quaternion.identity;
	}

	public static void ResetLocalScale(this Transform transform)
	{
		transform.ResetScale();
	}

	public static void Reset(this Transform transform)
	{
		// Resets in local space, so a child ends up matching its parent's world pose rather than
		// the world origin.
		transform.ResetLocalPosition();
		transform.ResetLocalRotation();
		transform.ResetLocalScale();
	}

	public static string ToFormattedString(this Transform transform, bool local = false)
	{
		if (local)
		{
			// Angles come from eulerAngles in degrees, recomputed from the quaternion, so -90 set
			// earlier may read back as 270.
			return string.Format("Local Position: {0}, {1}, {2}; Local Rotation: {3}, {4}, {5}; Local Scale: {6}, {7}, {8}",
				transform.localPosition.x, transform.localPosition.y, transform.localPosition.z,
				transform.localRotation.eulerAngles.x, transform.localRotation.eulerAngles.y, transform.localRotation.eulerAngles.z,
				transform.localScale.x, transform.localScale.y, transform.localScale.z
			);
		}

		// lossyScale is only approximate under rotated, non-uniformly scaled parents.
		return string.Format("Position: {0}, {1}, {2}; Rotation: {3}, {4}, {5}; Scale: {6}, {7}, {8}",
			transform.position.x, transform.position.y, transform.position.z,
			transform.rotation.eulerAngles.x, transform.rotation.eulerAngles.y, transform.rotation.eulerAngles.z,
			transform.lossyScale.x, transform.lossyScale.y, transform.lossyScale.z
		);
	}
}
