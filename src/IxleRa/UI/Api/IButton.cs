namespace IxleRa.UI.Api
{
    using UnityEngine.UI;
    using System;

    /// <summary>
    /// Representation of unity button
    /// </summary>
    public interface IButton
    {
        /// <summary>
        /// Event that fire when is clicked the button
        /// </summary>
        event Action OnClickedEvent;

        /// <summary>
        /// Reference for button 
        /// </summary>
        Button ButtonComponent { get; }

        /// <summary>
        /// It fire the clicked event but it doesn't change the ui image
        /// </summary>
        void Click();
    }
}
