using System;

namespace TelraTia.BelnoTra
{
    /// <summary>
    /// A button that button effects on its object react to when it is released.
    /// </summary>
    public interface IBUIButton
    {
        event Action<IBUIButton> Released;
    }
}
