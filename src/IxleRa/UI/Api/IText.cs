namespace IxleRa.UI.Api
{
    using System;
    using UnityEngine.UI;

    /// <summary>
    /// Representation of unity Text 
    /// </summary>
    public interface IText
    {
        /// <summary>
        /// Fire when the text is changed
        /// </summary>
        event Action<string> OnValueChangedEvent;

        /// <summary>
        /// Reference of Text component
        /// </summary>
        Text TextComponent { get; }

        /// <summary>
        /// Set a new text and fire the OnValueChanged event
        /// </summary>
        void SetText(string text);
    }
}
