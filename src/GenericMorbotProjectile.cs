/*
 * Declares a projectile type that adds nothing to IncidentProjectile.
 */
using UnityEngine;

public class GenericMorbotProjectile : IncidentProjectile
{
}
