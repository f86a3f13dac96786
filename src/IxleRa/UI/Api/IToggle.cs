namespace IxleRa.UI.Api
{
    using System;
    using UnityEngine.UI;

    /// <summary>
    /// Representing the unity Toggle
    /// </summary>
    public interface IToggle
    {
        /// <summary>
        /// Event OnValueChanged is fire when is changed the value of toggle.
        /// </summary>
        event Action<bool> OnValueChangedEvent;

        /// <summary>
        /// Reference for toggle component
        /// </summary>
        Toggle ToggleComponent { get; }

    }
}
