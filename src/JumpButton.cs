/*
 * Declares JumpButton as a UIButton subclass that adds no members of its own.
 */
using UnityEngine;

public class JumpButton : UIButton 
{
}
