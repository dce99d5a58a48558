using UnityEngine;

namespace AnimationOrTween
{
    /// <summary>
    /// Direction in which a tween is played.
    /// </summary>
    public enum Direction
    {
        /// <summary>
        /// Values are signed so Reverse and Forward can be used as a -1 or +1 step.
        /// </summary>
        Reverse = -1,
        Toggle = 0,
        Forward = 1,
    }

    /// <summary>
    /// Conditions that may affect the behavior of the tween group.
    /// </summary>
    public enum EnableCondition
    {
        DoNothing = 0,
        EnableThenPlay,
        /// <summary>
        /// For editor use only.
        /// </summary>
        IgnoreDisabledState, // Play even if the component or the game object is disabled. Meant for editor-use only.
    }

    /// <summary>
    /// When disable condition is met, what action will be taken on the game object?
    /// </summary>
    public enum DisableCondition
    {
        /// <summary>
        /// Matches Direction: -1 goes with Reverse and 1 with Forward.
        /// </summary>
        DisableAfterReverse = -1,
        DoNotDisable = 0,
        DisableAfterForward = 1,
    };
}
