namespace IxleRa.UI.Api
{
    using System;
    using UnityEngine;
    using UnityEngine.UI;

    /// <summary>
    /// Representation of unity image 
    /// </summary>
    internal interface IImage
    {
        /// <summary>
        /// Event is called when the attached sprite is changed
        /// </summary>
        event Action<string> OnValueChangedEvent;

        /// <summary>
        /// The image component through is handling events
        /// </summary>
        Image ImageComponent { get; }

        /// <summary>
        /// Sets the sprite for the image and calls the OnValueChangedEvent
        /// </summary>
        /// <param name="sprite"> new image sprite</param>
        void SetSprite(Sprite sprite);
    }
}
