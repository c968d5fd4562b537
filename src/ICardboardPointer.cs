using UnityEngine;

/// <summary>
/// A Pointer interface where:
///   .Hide and Show functions are used to toggle visibility.
///   .Start, Stay, and Exit functions with intersection arguments are used to give intersection details.
///   .Trigger functions are used to know when a trigger event has occurred.
/// </summary>
public interface ICardboardPointer {
    /// <summary>
    /// Called when this pointer is about to be used.  Prior pointers will be
    /// hidden.
    /// </summary>
    void OnGazeEnabled();

    /// <summary>
    /// Called when this pointer is no longer being used.  The pointer should
    /// hide its visuals.
    /// </summary>
    void OnGazeDisabled();

    /// <summary>
    /// Called when the user's look initially intersects a valid object in the scene.
    /// </summary>
    /// <param name="camera">The camera rendering the current frame.</param>
    /// <param name="targetObject">The object intersected with, or null if there is no valid intersection.</param>
    /// <param name="intersectionPosition">The 3d location of the intersection..</param>
    void OnGazeStart(Camera camera, GameObject targetObject, Vector3 intersectionPosition);

    /// <summary>
    /// Called when the user's look continues to intersect the same object (no change from OnGazeStart).
    /// </summary>
    /// <param name="camera">The camera rendering the current frame.</param>
    /// <param name="targetObject">The object intersected with, or null if there is no valid intersection.</param>
    /// <param name="intersectionPosition">The 3d location of the intersection..</param>
    void OnGazeStay(Camera camera, GameObject targetObject, Vector3 intersectionPosition);

    /// <summary>
    /// Called when the user's look no longer intersects an object previously intersected with on this frame.
    /// </summary>
    /// <param name="camera">The camera rendering the current frame.</param>
    /// <param name="targetObject">The object that is no longer being intersected.</param>
    void OnGazeExit(Camera camera, GameObject targetObject);

    /// <summary>
    /// Called when a trigger event is initiated.  This is practically always at the start of a
    /// screen touch event (though on some platforms with some input sources, the trigger may be
    /// initiated by pressing a button or key.
    /// 
    /// This would be analogous to intersection staring on a click event.
    ///
    /// For applications in which the trigger is assigned to the screen, you should usually not assign
    /// interaction to Start/EndTrigger as these will not fire if the user holds the trigger down, rather
    /// than tapping it.  Instead you should use Update Input() in a regularly-updating script.
    /// </summary>
    /// <remarks>
    /// This function is only triggered when the trigger is activated while OnGazeEnabled is active.
    /// If the user triggers input while not gazing on the object, this will not be triggerif the
    /// user is still gazing on it.
    /// </remarks>
    /// <param name="camera">The camera rendering the current frame.</param>
    void OnGazeTriggerStart(Camera camera);

    /// <summary>
    /// Called when the trigger is released.  This is the opposite of OnGazeTriggerStart.
    /// </summary>
    /// <remarks>
    /// This function is only triggered when the trigger is activated while OnGazeEnabled is active.
    /// If the user triggers input while not gazing on the object, this will not be triggered if the
    /// user is still gazing on it.
    /// </remarks>
    /// <param name="camera">The camera rendering the current frame.</param>
    void OnGazeTriggerEnd(Camera camera);
}
