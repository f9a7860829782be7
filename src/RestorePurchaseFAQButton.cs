/*
 * Keeps the material's _PositionTop and _PositionBottom values across the base sprite switch by
 * writing them back afterwards.
 */
using UnityEngine;

public class RestorePurchaseFAQButton : UIButton
{
	public override void SwitchSprite (string name)
	{
		Renderer renderer = this.GetComponent<Renderer>();
		float tempBottomPosition = 0;
		float tempTopPosition = 0;
		
		// If either property is missing, 0 is written for both.
		if(renderer.material.HasProperty("_PositionTop") && renderer.material.HasProperty("_PositionBottom")) {
			tempBottomPosition = renderer.material.GetFloat("_PositionBottom");
			tempTopPosition = renderer.material.GetFloat("_PositionTop");
		}
		
		base.SwitchSprite(name);
		
		renderer.material.SetFloat("_PositionTop", tempTopPosition);
		renderer.material.SetFloat("_PositionBottom", tempBottomPosition);
	}
}
